using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Score boards: the top ten page, or the page holding the player's own entry, as rows of position,
/// name and score with the player's row in another colour.
/// </summary>
public class HighScoresManager : MonoBehaviour
{
	public Transform[] Rows;
	public GameObject LoadingWindow;
	public GameObject ErrorWindow;

	private int _page;

	void OnEnable()
	{
		GamedoniaScoreController.SINGLETON.RegisterScoreDataInfoEvent(ShowScores);
		GamedoniaScoreController.SINGLETON.RegisterMyScoreDataInfoEvent(ShowMyScorePosition);
	}

	void OnDisable()
	{
		GamedoniaScoreController.SINGLETON.UnregisterScoreDataInfoEvent(ShowScores);
		GamedoniaScoreController.SINGLETON.UnregisterMyScoreDataInfoEvent(ShowMyScorePosition);
	}

	void Start()
	{
		ShowTopTenScorePage();
	}

	public void ShowTopTenScorePage()
	{
		StartCoroutine(LoginAndAsk(false));
	}

	public void ShowMyScorePage()
	{
		StartCoroutine(LoginAndAsk(true));
	}

	/// <summary>
	/// The loading window calls this when no answer came in time.
	/// </summary>
	public void TimeOutCompleted()
	{
		ShowErrorWindow();
	}

	/// <summary>
	/// Signs in first when needed, checking every 0.5 s for up to 20 checks.
	/// </summary>
	private IEnumerator LoginAndAsk(bool MyScore)
	{
		LoadingWindow.SetActive(true);

		for (int cont = 0; !GamedoniaScoreController.SINGLETON.UserLogged && cont < 20; cont++)
		{
			GamedoniaScoreController.SINGLETON.AuthenticateUser();
			yield return new WaitForSeconds(0.5f);
		}

		if (!GamedoniaScoreController.SINGLETON.UserLogged)
		{
			ShowErrorWindow();
		}
		else if (MyScore)
		{
			GamedoniaScoreController.SINGLETON.GetMyScorePosition();
		}
		else
		{
			_page = 0;
			GamedoniaScoreController.SINGLETON.GetUsersScores(_page);
		}
	}

	/// <summary>
	/// Position counts the entries above the player's, so page 0 holds positions 0 to 9.
	/// </summary>
	private void ShowMyScorePosition(int Position, Constants.GamedoniaScoresEvent EventType)
	{
		switch (EventType)
		{
			case Constants.GamedoniaScoresEvent.RecieveMyScoreDataSuccesfull:
				_page = Position / 10;
				GamedoniaScoreController.SINGLETON.GetUsersScores(_page);
				break;

			case Constants.GamedoniaScoresEvent.RecieveMyScoreDataEmkpty:
				ShowScores(new List<ScoreRegistry>(), Constants.GamedoniaScoresEvent.RecieveDataEmpty);
				break;

			default:
				ShowErrorWindow();
				break;
		}
	}

	/// <summary>
	/// The server sends up to 11 entries; only the rows there are get filled, the rest are hidden.
	/// </summary>
	private void ShowScores(List<ScoreRegistry> Scores, Constants.GamedoniaScoresEvent EventType)
	{
		if (EventType == Constants.GamedoniaScoresEvent.RecieveDataFail)
		{
			ShowErrorWindow();
			return;
		}

		LoadingWindow.SetActive(false);
		for (int i = 0; i < Rows.Length; i++)
		{
			Rows[i].gameObject.SetActive(i < Scores.Count);
			if (i < Scores.Count)
			{
				Color rowColor = Scores[i].DeviceID == GamedoniaUsers.me._id ? Color.yellow : Color.white;
				SetLabel(Rows[i], "Position", (_page * 10 + i + 1).ToString(), rowColor);
				SetLabel(Rows[i], "Name", Scores[i].UserName, rowColor);
				SetLabel(Rows[i], "Score", Scores[i].UserScore, rowColor);
			}
		}
	}

	private void SetLabel(Transform Row, string Field, string Text, Color TextColor)
	{
		UILabel label = Row.FindChild(Field).GetComponent<UILabel>();
		label.text = Text;
		label.color = TextColor;
	}

	private void ShowErrorWindow()
	{
		LoadingWindow.SetActive(false);
		ErrorWindow.SetActive(true);
	}
}
