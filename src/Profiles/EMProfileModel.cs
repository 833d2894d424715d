/*
 * Holds a user's name, score and tutorial progress in memory and copies them to and from
 * PlayerPrefs, where each tutorial step is an int key, TutorialStep plus its index, that stores 1
 * for done.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Profiles{
	public class EMProfileModel{
		
		string _userName = "Your Name";
		int _userScore = 0;

		List<bool> _tutorialSteps = new List<bool>();
		
		#region GetSet Properties
		public string UserName
		{
			get { return _userName; }
			set { _userName = value; }
		}
		
		public int UserScore
		{
			get { return _userScore; }
			set { _userScore = value; }
		}

		public List<bool> TutorialSteps
		{
			get { return _tutorialSteps; }
			set { _tutorialSteps = value; }
		}

		#endregion

		public void FillProfileInformation() 
		{
			_userName = PlayerPrefs.GetString("UserName");
			_userScore = PlayerPrefs.GetInt("UserScore");
			_tutorialSteps.Clear();
			for (int i = 0; i < Constants.TutorialInfo.TutorialStepsCount; i++) 
			{
				// Missing keys read as 0, so steps not yet taken load as false; a missing name
				// reads as empty, not as the default.
				_tutorialSteps.Add(PlayerPrefs.GetInt("TutorialStep" + i) == 1);
			}
		}

		public void PropagateProfileInformation()
		{
			PlayerPrefs.SetString("UserName", _userName);
			PlayerPrefs.SetInt("UserScore", _userScore);
			// Stored steps beyond the list's current count are left untouched.
			for (int i = 0; i < _tutorialSteps.Count; i++) 
			{
				PlayerPrefs.SetInt("TutorialStep" + i, _tutorialSteps[i] ? 1 : 0);
			}
		}

		public void ResetProfileInfomation()
		{
			_userName = "Your Name";
			_userScore = 0;
			_tutorialSteps.Clear();
			for (int i = 0; i < Constants.TutorialInfo.TutorialStepsCount; i++) 
			{
				_tutorialSteps.Add(false);
			}
		}

	}
}
