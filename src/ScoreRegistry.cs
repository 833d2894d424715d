/*
 * One leaderboard row made of a device id, name and score, all as strings and read-only after
 * construction; Dispose does nothing.
 */
using UnityEngine;
using System;

public class ScoreRegistry : IDisposable
{
	private	string	_deviceID				= string.Empty;
	private	string	_userName				= string.Empty;
	private	string	_userScore				= string.Empty;
	
	public	ScoreRegistry(string DeviceID, string UserName, string UserScore)
	{
		_deviceID							= DeviceID;
		_userName							= UserName;
		_userScore							= UserScore;
	}
	
	#region Properties
	public	string	DeviceID
	{
		get {return _deviceID;}
	}
	
	public	string	UserName
	{
		get {return _userName;}
	}
	
	/// <summary>
	/// Kept as text exactly as received.
	/// </summary>
	public	string	UserScore
	{
		get {return _userScore;}
	}
	#endregion
	
	#region IDisposable Members
	
	public void Dispose()
	{
	}
	
	#endregion
}
