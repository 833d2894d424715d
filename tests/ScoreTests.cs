/*
 * Checks the game-over record flow, the score server and the high-score boards. It reads the
 * server's store from server.json in the test's data folder and the saved profile through
 * EMProfileServer. EndRound ends rounds with a set score and Submit sends names. Tests switch the
 * online state and the server's response delay mid-test to force the error and time-out windows.
 * Several tests call Scenes.Start again on the same folder to begin a new run that reads back what
 * was saved, or that picks up a store edited by hand.
 */
using System.IO;
using System.Linq;
using Constants;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ScoreTests : GameTest
	{
		JArray Board()
		{
			string store = Path.Combine(Data, "server.json");
			// A missing file or a missing ScoreBoard key both give an empty board.
			return File.Exists(store) ? (JArray)JObject.Parse(File.ReadAllText(store))["ScoreBoard"] ?? new JArray() : new JArray();
		}

		static Profiles.EMProfileModel Profile() { return EMProfileServer.SINGLETON.ProfileModel; }

		static string[] Rows()
		{
			// Active rows 1 to 10, each as its position, name and score labels joined by spaces,
			// such as "11 P11 989".
			return Enumerable.Range(1, 10).Where(i => Active("HighScoresManager/Row" + i))
				.Select(i => string.Join(" ", new[] { "Position", "Name", "Score" }.Select(f => Text("HighScoresManager/Row" + i + "/" + f)))).ToArray();
		}

		/// <summary>The window's time-out check disabled and enabled again while the window stays open.</summary>
		static void Toggle(Behaviour check)
		{
			check.enabled = false;
			check.enabled = true;
		}

		static Color RowColour(int row) { return GameObject.Find("HighScoresManager/Row" + row + "/Name").GetComponent<UILabel>().color; }

		[Fact]
		public void ANewRecordIsSubmittedUnderAValidNameElseItsWindowShows()
		{
			EndRound(120);
			// A first score is a new record, and the name field's placeholder Your Name is
			// rejected as invalid.
			Assert.Equal("NEW RECORD !!", Text("GameOverWindow/Label"));
			Assert.Equal("Your Name", Text("GameOverWindow/NameField"));
			Run("click GameOverWindow/Submit");
			Assert.True(Active("GameOverWindow/InvalidNameWindow"));
			// Offline, a valid name gives the error window and stores nothing; back online it
			// succeeds, writing one board entry plus the profile's name and score.
			Run("click GameOverWindow/InvalidNameWindow/Close", "online off");
			Submit("Ann");
			Assert.True(Active("GameOverWindow/ErrorWindow"));
			Run("click GameOverWindow/ErrorWindow/Close", "online on");
			Submit("Ann");
			Assert.True(Active("GameOverWindow/SubmitOkWindow"));
			Assert.Equal(new[] { "Ann 120" }, Board().Select(e => e["UserSpecificName"] + " " + e["UserSpecificScore"]));
			Assert.Equal(("Ann", 120), (Profile().UserName, Profile().UserScore));
			Run("click GameOverWindow/SubmitOkWindow/Close");
			Assert.Equal("RECORD SUBMITTED", Text("GameOverWindow/Label"));

			// The same score again is no record: the label asks to try again, shows the stored 120
			// and hides the name field.
			EndRound(120);
			Assert.Equal("TRY AGAIN", Text("GameOverWindow/Label"));
			Assert.Equal("YOUR RECORD: 120", Text("GameOverWindow/MyRecordLabel"));
			Assert.False(Active("GameOverWindow/NameField"));
		}

		[Fact]
		public void OnlyNamesWithMoreThanSpacesAreValidAndTheyAreSentTrimmedOnBothPaths()
		{
			EndRound(50);
			// Empty, blank and placeholder names are each rejected.
			foreach (string name in new[] { "", "   ", "Your Name" })
			{
				Submit(name);
				Assert.True(Active("GameOverWindow/InvalidNameWindow"), name);
				Run("click GameOverWindow/InvalidNameWindow/Close");
			}

			// A new start with the connection dropped in its first second leaves the user logged
			// out, yet the submit must still succeed and store the name trimmed.
			Scenes.Start(Data, "device-1");
			Run("online off", "wait 1", "online on");
			Assert.False(GamedoniaScoreController.SINGLETON.UserLogged);
			EndRound(60);
			Submit("  Ann Lee ");
			Assert.True(Active("GameOverWindow/SubmitOkWindow"));
			Assert.Equal("Ann Lee", (string)Board().Single()["UserSpecificName"]);
		}

		[Fact]
		public void TheServerEntryIsUpdatedNotDuplicatedAndAHigherStoredScoreWins()
		{
			// A second submit from the same device must replace the entry's score, not add a row.
			EndRound(100);
			Submit("Ann");
			EndRound(200);
			Submit("Ann");
			Assert.Equal(new[] { 200 }, Board().Select(e => (int)e["UserSpecificScore"]));

			// With prefs.json deleted the local profile is lost. Submitting 150 as Bob must then
			// bring back Ann and 200 from the server, whose higher score wins.
			File.Delete(Path.Combine(Data, "prefs.json"));
			Scenes.Start(Data, "device-1");
			EndRound(150);
			Submit("Bob");
			Assert.True(Active("GameOverWindow/SubmitOkWindow"));
			Assert.Equal(("Ann", 200), (Profile().UserName, Profile().UserScore));
			Assert.Equal(new[] { "Ann 200" }, Board().Select(e => e["UserSpecificName"] + " " + e["UserSpecificScore"]));

			EndRound(300);
			// Going offline 0.15 seconds into a submit of 300 shows the error and leaves the
			// stored 200.
			Run("click GameOverWindow/Submit", "online off", "wait 0.15", "online on", "wait 1");
			Assert.True(Active("GameOverWindow/ErrorWindow"));
			Assert.Equal(200, (int)Board().Single()["UserSpecificScore"]);

			// With a 20-second delay the time-out runs from when its check is enabled again: the
			// window is still loading 14.5 seconds after the toggle and shows the error 0.6
			// seconds later.
			Gamedonia.INSTANCE.ResponseDelay = 20;
			Run("click GameOverWindow/ErrorWindow/Close", "click GameOverWindow/Submit", "wait 2");
			Toggle(GameObject.Find("GameOverWindow/LoadingWindow").GetComponent<GameOverLoadingWindowController>());
			Run("wait 14.5");
			Assert.True(Active("GameOverWindow/LoadingWindow"));
			Run("wait 0.6");
			Assert.True(Active("GameOverWindow/ErrorWindow"));

			string server = Path.Combine(Data, "server.json");
			JObject store = JObject.Parse(File.ReadAllText(server));
			// A hand-added copy of the entry with score 50 must stay untouched when 400 updates
			// only the first entry.
			JObject twin = (JObject)store["ScoreBoard"][0].DeepClone();
			twin["_id"] = "twin";
			twin["UserSpecificScore"] = 50;
			((JArray)store["ScoreBoard"]).Add(twin);
			File.WriteAllText(server, store.ToString());
			Scenes.Start(Data, "device-1");
			EndRound(400);
			Submit("Ann");
			Assert.Equal(new[] { 400, 50 }, Board().Select(e => (int)e["UserSpecificScore"]));
		}

		[Fact]
		public void ScoreBoardsShowTheTopTenAndThePlayersOwnPageMarked()
		{
			// Eleven other players score 999 down to 989, so P1 to P10 fill the top ten and P11
			// sits just above the player's 120 on the player's own page.
			JArray others = new JArray(Enumerable.Range(1, 11).Select(i => new JObject { ["_id"] = "e" + i, ["UserDeviceID"] = "other" + i, ["UserSpecificName"] = "P" + i, ["UserSpecificScore"] = 1000 - i }));
			File.WriteAllText(Path.Combine(Data, "server.json"), new JObject { ["ScoreBoard"] = others }.ToString());
			Scenes.Start(Data, "device-1");
			Run("click UI/HighScores", "wait 1");
			Assert.True(Active("HighScoresManager/Row1"));
			// Before this device has submitted, the player's own page shows no rows.
			Run("click HighScoresManager/MyScore", "wait 1");
			Assert.Empty(Rows());

			Run("click HighScoresManager/Back");
			EndRound(120);
			Submit("Ann");
			Run("click GameOverWindow/SubmitOkWindow/Close", "click GameOverWindow/Home", "click UI/HighScores", "wait 1");
			Assert.Equal(Enumerable.Range(1, 10).Select(i => i + " P" + i + " " + (1000 - i)), Rows());
			Assert.Equal(Color.white, RowColour(1));
			Run("click HighScoresManager/MyScore", "wait 1");
			Assert.Equal(new[] { "11 P11 989", "12 Ann 120" }, Rows());
			// The player's own row is yellow and the others white.
			Assert.Equal(Color.yellow, RowColour(2));
			Assert.Equal(Color.white, RowColour(1));
		}

		[Fact]
		public void AScoreBoardTimeOutShowsTheErrorThenTheMainMenu()
		{
			Run("click UI/HighScores", "wait 1");
			// A 20-second delay on the top-ten request must show the error about 15 seconds after
			// the check is enabled again and hide the loading window. The main menu is loaded 2.5
			// seconds later.
			Gamedonia.INSTANCE.ResponseDelay = 20;
			Run("click HighScoresManager/TopTen", "wait 2");
			Toggle(GameObject.Find("HighScoresManager/LoadingWindow").GetComponent<ScoreBoardsLoadingWindowController>());
			Run("wait 14.5");
			Assert.False(Active("HighScoresManager/ErrorWindow"));
			Run("wait 0.6");
			Assert.True(Active("HighScoresManager/ErrorWindow"));
			Assert.False(Active("HighScoresManager/LoadingWindow"));
			Run("wait 2.5");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}

		[Fact]
		public void TheProfileIsReadBackByANewStart()
		{
			StartQuietRound();
			// A red thrown right marks only Bosses2 as seen, and a new start must read that back;
			// a later submit must add name and score without clearing it.
			Throw(Drop(CubeTypes.RedCube), SideType.Right);
			Scenes.Start(Data, "device-1");
			Assert.Equal(Enumerable.Range(0, TutorialInfo.TutorialStepsCount).Select(i => i == (int)TutorialInfo.TutorialSteps.Bosses2), Profile().TutorialSteps);

			EndRound(150);
			Submit("Ann");
			Scenes.Start(Data, "device-1");
			Assert.Equal(("Ann", 150), (Profile().UserName, Profile().UserScore));
			Assert.True(Profile().TutorialSteps[(int)TutorialInfo.TutorialSteps.Bosses2]);
		}
	}
}
