/*
 * A single scene-wide instance that logs the user in at start, keeps one "ScoreBoard" entry per
 * device id, fetches leaderboard pages and the user's rank, and reports each result to listeners
 * through three events. A submit searches for the device's entry, then updates it when the new
 * score is higher or creates it when none exists. Every submit outcome passes through
 * ExecuteScoreSubmitEvent, which saves the local profile on success before notifying listeners.
 * All cloud calls return through callbacks, so a result arrives after the method that started it
 * has returned.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GamedoniaScoreController : MonoBehaviour
{	
	bool hayInternet = true;

	#region Components & Members
	/// <summary>
	/// The first instance wins; Awake destroys the game object of any later copy.
	/// </summary>
	private	static GamedoniaScoreController		_instance;
	private	bool									_userLogged;
	/// <summary>
	/// Guards against starting a second login while one is still waiting for its callback.
	/// </summary>
	private	bool									_loginInProgress;
	#endregion
	
	/// <summary>
	/// One list shared by all leaderboard requests and handed to listeners by reference, not
	/// copied.
	/// </summary>
	private	List<ScoreRegistry>						_scoreRecords							= new List<ScoreRegistry>();
	
	#region Events
	private	event Action<Constants.GamedoniaScoresEvent, string, int> ScoreSubmitEvent;
	private	event Action<List<ScoreRegistry>, Constants.GamedoniaScoresEvent> ScoresDataInfoEvent;
	private	event Action<int, Constants.GamedoniaScoresEvent> MyScoreInfoEvent;
	#endregion
	
	#region Properties
	
	public	static GamedoniaScoreController		SINGLETON
	{
		get {return _instance;}
	}
	
	public	bool								UserLogged
	{
		get {return _userLogged;}
	}
	#endregion
	
	#region Init
	void Awake()
	{
		if (_instance == null)
		{
			_instance	= this;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	void Start()
	{
		AuthenticateUser();
	}
	#endregion
	
	#region Authentication
	public	void	AuthenticateUser()
	{
		// While a login is pending, or when there is no network, the call does nothing and
		// UserLogged keeps its old value.
		if (!_loginInProgress)
		{
		    if (Application.internetReachability != NetworkReachability.NotReachable)
		    {		
				_loginInProgress	= true;
				
				// An existing session sets both flags at once, and no callback follows.
				if (GamedoniaUsers.isLoggedIn())
			    {
			        _userLogged		= true;
					_loginInProgress	= false;
			    }
			    else
			    {				
			        // ProcessAuthentication clears _loginInProgress whether the login succeeded or
			        // failed.
			        GamedoniaUsers.Authenticate(Gamedonia.INSTANCE.AuthenticationMode, null, ProcessAuthentication);
			    }
			}
	 	}
	}
	
	private	void	ProcessAuthentication(bool success)
    {
		if (success)
		{
			_userLogged	= true;
			
		}
		else
		{
			_userLogged	= false;
		}
		
		_loginInProgress	= false;
    }
	#endregion
	
	#region PostData
	/// <summary>
	/// Looks up this device's entry first; a failed search fails the submit, a match is updated (the
	/// first one, should there be several) and no match creates a new entry.
	/// </summary>
	public	void	SendScoreToGamedoniaCloud(string UserName, int NewScore)
	{
		string	tempQuery	= "{'UserDeviceID':'"+GamedoniaUsers.me._id+"'}";
						
		GamedoniaData.Search("ScoreBoard", tempQuery,
		  						(success, data) =>
									{
										if (!success)
										{
											ExecuteScoreSubmitEvent(Constants.GamedoniaScoresEvent.SubmitFail, UserName, NewScore);
										}
										else if ((data != null) && (data.Count > 0))
										{	//el usuario ya tiene entidad
											Dictionary<string, object>	tempDict	= (Dictionary<string, object>)data[0];
											
											string	tempUserName	= tempDict["UserSpecificName"].ToString();
											// If parsing fails, the stored score reads as 0, so
											// any positive new score replaces it.
											int		tempUserScore; int.TryParse(tempDict["UserSpecificScore"].ToString(), out tempUserScore);
											
											// Only a strictly higher score is sent; an equal or
											// lower score copies the cloud name and score into the
											// local profile and reports SubmitFailLowerScore.
											if (tempUserScore < NewScore)
											{
												tempDict["UserSpecificName"]	= UserName;
												tempDict["UserSpecificScore"]	= NewScore;
												// The fetched entity itself is sent back with only
												// its name and score changed.
												UpdateScoreEntityInCloud(ref tempDict);
											}
											else
											{	//no es un score mejor que el que ya tiene
												EMProfileServer.SINGLETON.ProfileModel.UserScore	= tempUserScore;
												EMProfileServer.SINGLETON.ProfileModel.UserName		= tempUserName;
												EMProfileServer.SINGLETON.SaveProfile();
												
												ExecuteScoreSubmitEvent(Constants.GamedoniaScoresEvent.SubmitFailLowerScore, UserName, NewScore);
											}
										}
										else
										{	//el usuario no tiene una entidad creada
											// With no entry for this device, a new entity holding
											// the device id, name and score is created.
											CreateScoreEntityInCloud(UserName, NewScore);
										}
									}
		);
	}
	
	private	void	CreateScoreEntityInCloud(string UserName, int UserScore)
	{
		Dictionary<string, object>	tempDict	= new Dictionary<string, object>();
										tempDict.Add("UserDeviceID", GamedoniaUsers.me._id);
										tempDict.Add("UserSpecificName", UserName);
										tempDict.Add("UserSpecificScore", UserScore);

		GamedoniaData.Create("ScoreBoard", tempDict,
									(success, data) =>
									{
										if (success && (data != null))
										{
											ExecuteScoreSubmitEvent(Constants.GamedoniaScoresEvent.SubmitSuccessfull, UserName, UserScore);
										}
										else
										{
											ExecuteScoreSubmitEvent(Constants.GamedoniaScoresEvent.SubmitFail, UserName, UserScore);
										}
									}
		);
	}
	
	private	void	UpdateScoreEntityInCloud(ref Dictionary<string, object> Entity)
	{
		GamedoniaData.Update("ScoreBoard", Entity,
									(success, data) =>
									{
										if (success && (data != null))
										{		
											// The success event carries the name and score the
											// server returned, not the ones that were sent;
											// failure reports a placeholder name and 0.
											int		tempUserScore; int.TryParse(data["UserSpecificScore"].ToString(), out tempUserScore);
											
											ExecuteScoreSubmitEvent(Constants.GamedoniaScoresEvent.SubmitSuccessfull,
																	data["UserSpecificName"].ToString(),
																	tempUserScore);
										}
										else
										{
											ExecuteScoreSubmitEvent(Constants.GamedoniaScoresEvent.SubmitFail, "Your Name", 0);
										}
									},
									false
		);
	}
	#endregion
	
	#region GetData
	private void GetScoresFromCloud(int Skip)
	{	
		
		// The shared list is cleared before the request and again when an answer comes, so
		// listeners holding it see it emptied and then refilled with that answer's page alone.
		_scoreRecords.Clear();
		// The search sorts by score, highest first, skips Skip entries and returns at most 11, so
		// page 0 gets entries 0 to 10 and page 1 gets entries 10 to 20.
		GamedoniaData.Search("ScoreBoard", "{}",
								11,
								"{'UserSpecificScore':-1}",
								Skip,
				  				(success, data) =>
									{
										_scoreRecords.Clear();
										if (success){
											if (data != null)
											{
												Dictionary<string, object>	tempDict	= null;
												for (int i = 0 ; i < data.Count ; i++)
												{
													tempDict		= (Dictionary<string, object>)data[i];
																		// Every field is kept as a string, including the
																		// score.
																		_scoreRecords.Add(new ScoreRegistry(tempDict["UserDeviceID"].ToString(),
												                                    		tempDict["UserSpecificName"].ToString(),
											                    	           		 		tempDict["UserSpecificScore"].ToString()));
												}   
												if (tempDict != null)
												{
													// Clears the last record's dictionary after its
													// values have been copied into the list.
													tempDict.Clear();
												}
												tempDict	= null;
												ExecuteScoreDataInfoEvent(_scoreRecords, Constants.GamedoniaScoresEvent.RecieveDataSuccesfull);
											}
											else
											{
												// A success with null data sends the
												// RecieveDataEmpty event with the list still
												// cleared.
												ExecuteScoreDataInfoEvent(_scoreRecords, Constants.GamedoniaScoresEvent.RecieveDataEmpty);
											}
			
										}
										else
										{
											ExecuteScoreDataInfoEvent(_scoreRecords, Constants.GamedoniaScoresEvent.RecieveDataFail);
										}
			
									}
		);
	}
	
	public	void	GetUsersScores(int Page)
	{
		// Pages are ten entries apart: page 3 skips 30.
		GetScoresFromCloud(Page * 10);
	}
	
	/// <summary>
	/// Finds this user's entry, then counts the entries with a higher score: that count is the
	/// position reported, so the best score is position 0.
	/// </summary>
	public	void	GetMyScorePosition()
	{
		GamedoniaData.Search("ScoreBoard", "{'UserDeviceID':'"+GamedoniaUsers.me._id+"'}",
								(success, data) =>
									{
										if (!success)
										{
											ExecuteMyScoreDataInfoEvent(0, Constants.GamedoniaScoresEvent.RecieveMyScoreDataFail);
										}
										else if (data == null || data.Count == 0)
										{
											ExecuteMyScoreDataInfoEvent(0, Constants.GamedoniaScoresEvent.RecieveMyScoreDataEmkpty);
										}
										else
										{
											// Counts only strictly higher scores, so ties share a
											// position: with scores 90, 80 and 80, both 80s get
											// position 1.
											string	tempQuery	= "{'UserSpecificScore':{'$gt':"+((Dictionary<string, object>)data[0])["UserSpecificScore"]+"}}";
											GamedoniaData.Search("ScoreBoard", tempQuery,
																	(countSuccess, higher) =>
																		{
																			if (countSuccess)
																			{
																				// A null result counts as no higher scores, which is
																				// position 0.
																				ExecuteMyScoreDataInfoEvent(higher == null ? 0 : higher.Count, Constants.GamedoniaScoresEvent.RecieveMyScoreDataSuccesfull);
																			}
																			else
																			{
																				ExecuteMyScoreDataInfoEvent(0, Constants.GamedoniaScoresEvent.RecieveMyScoreDataFail);
																			}
																		}
											);
										}
									}
		);
	}
	#endregion
	
	#region Events Handdler
	public	void	RegisterScoreSubmitEvent(Action<Constants.GamedoniaScoresEvent, string, int> function)
	{
		ScoreSubmitEvent	+= function;
	}
	
	public	void	UnregisterScoreSubmitEvent(Action<Constants.GamedoniaScoresEvent, string, int> function)
	{
		ScoreSubmitEvent	-= function;
	}
	
	private	void	ExecuteScoreSubmitEvent(Constants.GamedoniaScoresEvent Type, string UserName, int UserScore)
	{
		// Only a successful submit writes the profile here; the lower-score case writes it in its
		// own branch before calling.
		if (Type == Constants.GamedoniaScoresEvent.SubmitSuccessfull)
		{
			EMProfileServer.SINGLETON.ProfileModel.UserName	= UserName;
			EMProfileServer.SINGLETON.ProfileModel.UserScore	= UserScore;
			EMProfileServer.SINGLETON.SaveProfile();
		}
		
		// With no listener registered, the event is null and is skipped.
		if (ScoreSubmitEvent != null)
		{
			ScoreSubmitEvent(Type, UserName, UserScore);
		}
	}
	
	public	void	RegisterScoreDataInfoEvent(Action<List<ScoreRegistry>, Constants.GamedoniaScoresEvent> function)
	{
		ScoresDataInfoEvent	+= function;
	}
	
	public	void	UnregisterScoreDataInfoEvent(Action<List<ScoreRegistry>, Constants.GamedoniaScoresEvent> function)
	{
		ScoresDataInfoEvent	-= function;
	}
	
	private	void	ExecuteScoreDataInfoEvent(List<ScoreRegistry> ScoreDataInfo, Constants.GamedoniaScoresEvent EventType)
	{
		if (ScoresDataInfoEvent != null)
		{
			ScoresDataInfoEvent(ScoreDataInfo, EventType);
		}
	}
	
	public	void	RegisterMyScoreDataInfoEvent(Action<int, Constants.GamedoniaScoresEvent> function)
	{
		MyScoreInfoEvent	+= function;
	}
	
	public	void	UnregisterMyScoreDataInfoEvent(Action<int, Constants.GamedoniaScoresEvent> function)
	{
		MyScoreInfoEvent	-= function;
	}
	
	private	void	ExecuteMyScoreDataInfoEvent(int Position, Constants.GamedoniaScoresEvent EventType)
	{
		if (MyScoreInfoEvent != null)
		{
			MyScoreInfoEvent(Position, EventType);
		}
	}
	
	#endregion
	
}
