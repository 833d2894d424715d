using UnityEngine;
using System.Collections.Generic;

namespace Profiles{
	public class EMProfileModel{
		
		string _userName = "Your Name";
		int _userScore = 0;

		/// <summary>
		/// Empty until ResetProfileInfomation fills it.
		/// </summary>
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

		}

		public void PropagateProfileInformation()
		{
			
		}

		public void ResetProfileInfomation()
		{
			// Must match the field defaults above.
			_userName = "Your Name";
			_userScore = 0;
			// Clear keeps the same list, so a reference taken from TutorialSteps earlier sees the
			// reset. Refilled with TutorialStepsCount false entries, one per step.
			_tutorialSteps.Clear();
			for (int i = 0; i < Constants.TutorialInfo.TutorialStepsCount; i++) 
			{
				_tutorialSteps.Add(false);
			}
		}

	}
}
