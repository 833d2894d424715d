/*
 * Checks menus, sound, help, cameras and input by driving the game with text commands such as
 * click, back, wait and frames through the GameTest helpers. Each test then reads scene objects,
 * labels, Time.timeScale, audio state and the loaded level name. Every test begins from the fresh
 * start that the base constructor makes, and ends with its check that no script or command failed.
 * Touch and mouse cases skip the commands: they set Input directly and step exactly one frame per
 * call, so the order of Touches and Mouse calls is the order of frames the game sees.
 */
using System.Collections.Generic;
using Constants;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests : GameTest
	{
		/// <summary>
		/// Reads the enabled flag of the object's Collider2D; the help test uses it to see whether
		/// the paginator's Next button is switched off on the last page.
		/// </summary>
		static bool ColliderOn(string path) { return GameObject.Find(path).GetComponent<Collider2D>().enabled; }

		[Fact]
		public void PauseResumeAndTheBackKeyInEachScene()
		{
			// In the main menu, back opens the exit message and a second back closes it again.
			Run("back");
			Assert.True(Active("ExitMessage"));
			Run("back");
			Assert.False(Active("ExitMessage"));

			// Pausing sets timeScale to 0, so a second of waiting must leave the left life bar
			// exactly where it was.
			Run("click UI/Play", "click LevelManager/Pause");
			float life = Life(SideType.Left);
			Run("wait 1");
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(life, Life(SideType.Left));
			Run("click LevelManager/PauseWindow/Resume");
			Assert.Equal(1, Time.timeScale);
			Assert.False(Active("LevelManager/PauseWindow"));
			// Back during play opens the pause window, and a second back resumes with timeScale at
			// 1.
			Run("back");
			Assert.True(Active("LevelManager/PauseWindow"));
			Run("back");
			Assert.Equal(1, Time.timeScale);
			// Home from the pause window must load the main menu with timeScale back at 1.
			Run("back", "click LevelManager/PauseWindow/Home");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Equal(1, Time.timeScale);

			// One frame is waited after back because a level load takes effect at the start of the
			// next frame.
			Run("click UI/HighScores", "back", "frames 1");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}

		[Fact]
		public void MutingFadesTheGameOutWithTheButtonsInStepAndMusicChangesWithAFade()
		{
			AudioSource music = GameObject.Find("Servers").GetComponent<AudioSource>();
			Run("wait 1");
			Assert.Equal("MainMenu", music.clip.name);
			// Five frames into the mute fade, the listener volume is part way down, neither full
			// nor silent.
			Run("click UI/Sound/SoundOn", "frames 5");
			Assert.InRange(AudioListener.volume, 0.01f, 0.99f);
			Run("wait 0.5");
			Assert.Equal(0, AudioListener.volume);
			Assert.True(AudioListener.pause);
			Assert.True(Active("UI/Sound/SoundOff"));
			Assert.False(Active("UI/Sound/SoundOn"));
			// The sound toggle's state must survive a trip to the high-scores scene and back.
			Run("click UI/HighScores", "click HighScoresManager/Back");
			Assert.True(Active("UI/Sound/SoundOff"));
			Assert.False(Active("UI/Sound/SoundOn"));
			Run("click UI/Sound/SoundOff", "wait 0.6");
			Assert.Equal(1, AudioListener.volume);
			Assert.True(Active("UI/Sound/SoundOn"));
			// Unmuting three frames into a mute fade must cancel it and leave the listener
			// unpaused.
			Run("click UI/Sound/SoundOn", "frames 3", "click UI/Sound/SoundOff", "wait 0.6");
			Assert.False(AudioListener.pause);

			// Five frames after Play the menu clip is still fading out; a second later the
			// Gameplay clip has replaced it at full volume.
			Run("click UI/Play", "frames 5");
			Assert.Equal("MainMenu", music.clip.name);
			Assert.InRange(music.volume, 0.01f, 0.99f);
			Run("wait 1");
			Assert.Equal("Gameplay", music.clip.name);
			Assert.Equal(1, music.volume);
			Assert.True(music.isPlaying);
			// Pausing, then playing again with a fade, must end with the music playing at full
			// volume.
			EMSoundServer.SINGLETON.PauseBGMusic();
			Run("frames 3");
			EMSoundServer.SINGLETON.PlayBGMusic(true);
			Run("wait 0.6");
			Assert.True(music.isPlaying);
			Assert.Equal(1, music.volume);

			// Stopping with a half-second fade ends with the source stopped and silent.
			EMSoundServer.SINGLETON.StopBGMusic(0.5f);
			Run("wait 0.6");
			Assert.False(music.isPlaying);
			Assert.Equal(0, music.volume);
		}

		[Fact]
		public void HelpPagesStayInBoundsAndEachTutorialOpensOncePerProfile()
		{
			Run("click UI/Help");
			Assert.Equal("SWIPE", Text("UI/HelpWindow/Caption"));
			Run("click UI/HelpWindow/Paginator/Back");
			Assert.Equal("SWIPE", Text("UI/HelpWindow/Caption"));
			// Clicking Next as many times as there are tutorial steps must come to rest on the
			// last page, INVINCIBLE, and go no further.
			for (int i = 0; i < TutorialInfo.TutorialStepsCount; i++) Run("click UI/HelpWindow/Paginator/Next");
			Assert.Equal("INVINCIBLE", Text("UI/HelpWindow/Caption"));
			Assert.False(ColliderOn("UI/HelpWindow/Paginator/Next"));
			Run("click UI/HelpWindow/Paginator/Back");
			Assert.Equal("BOSS SWAP", Text("UI/HelpWindow/Caption"));
			Assert.True(ColliderOn("UI/HelpWindow/Paginator/Next"));
			Run("click UI/HelpWindow/Close");
			Assert.False(Active("UI/HelpWindow"));

			StartQuietRound();
			Assert.False(Active("LevelManager/HelpWindow"));
			// A red cube thrown right opens the in-game WRONG COLOR page with no paginator; the
			// same throw after closing it must not open it again.
			Throw(Drop(CubeTypes.RedCube), SideType.Right);
			Assert.Equal("WRONG COLOR", Text("LevelManager/HelpWindow/Caption"));
			Assert.False(Active("LevelManager/HelpWindow/Paginator"));
			Run("click LevelManager/HelpWindow/Close");
			Throw(Drop(CubeTypes.RedCube), SideType.Right);
			Assert.False(Active("LevelManager/HelpWindow"));
		}

		[Fact]
		public void MenuButtonsChangeScenesToggleOpenLinksStopTheTitleVoiceAndExit()
		{
			// The title voice is playing one frame after start, and FadeAndStopTitleVoice must
			// stop it within 0.6 seconds.
			FXPlayer title = GameObject.Find("MainMenuSceneLogic").GetComponent<FXPlayer>();
			Run("frames 1");
			Assert.True(title.IsPlaying);
			GameObject.Find("UI").GetComponent<NGUIBasicActions>().FadeAndStopTitleVoice(title.gameObject);
			Run("wait 0.6");
			Assert.False(title.IsPlaying);

			// Help clicked twice toggles its window shut.
			Run("click UI/Help", "click UI/Help");
			Assert.False(Active("UI/HelpWindow"));
			Run("click UI/MoreGames");
			// Application.OpenURL only writes the address to the player log, so the test looks for
			// it there.
			Assert.Contains("open https://example.com/more-games", Log.ToString());
			Run("click UI/HighScores");
			Assert.Equal("HighScores", Application.loadedLevelName);
			// No in the exit message only closes it; Yes sets Player.QuitRequested through
			// Application.Quit.
			Run("click HighScoresManager/Back", "back", "click ExitMessage/No");
			Assert.False(Active("ExitMessage"));
			Run("back", "click ExitMessage/Yes");
			Assert.True(Player.QuitRequested);
		}

		[Fact]
		public void CamerasFitTheScreenAndContactsFollowTouchesAndTheMouse()
		{
			Run("click UI/Play");
			// The world camera's size is 5 scaled by the 1280/720 aspect, about 8.889.
			Assert.Equal(5f / 720 * 1280, Camera.main.orthographicSize, 0.001f);
			Camera viewport = GameObject.Find("UICamera").GetComponent<Camera>();
			// The UI camera is a full-width strip from 0.8375 to 0.95 of the screen height, with
			// an orthographic size equal to its height fraction, 0.1125.
			Assert.Equal(0, viewport.rect.x, 0.001f);
			Assert.Equal(0.8375f, viewport.rect.y, 0.001f);
			Assert.Equal(1, viewport.rect.width, 0.001f);
			Assert.Equal(0.1125f, viewport.rect.height, 0.001f);
			Assert.Equal(0.1125f, viewport.orthographicSize, 0.001f);

			List<string> seen = new List<string>();
			// Each contact reports id, phase and the move since its last position. Finger 0 moving
			// from 100 to 110 gives (10, 0), and finger 1 beginning again at (300, 300) after
			// ending reports a zero delta.
			EMInputServer.SINGLETON.RegisterContact((id, phase, position, delta) => seen.Add(id + " " + phase + " " + delta));
			Touches(new Touch(new Vector2(100, 100), TouchPhase.Began), new Touch(new Vector2(600, 100), TouchPhase.Began));
			Touches(new Touch(new Vector2(110, 100), TouchPhase.Moved), new Touch(new Vector2(600, 100), TouchPhase.Ended));
			Touches(new Touch(new Vector2(110, 100), TouchPhase.Stationary), new Touch(new Vector2(300, 300), TouchPhase.Began));
			Assert.Equal(new[] { "0 Began (0, 0)", "1 Began (0, 0)", "0 Moved (10, 0)", "1 Ended (0, 0)", "0 Stationary (0, 0)", "1 Began (0, 0)" }, seen);

			// Button 1 held from (10, 10) to (25, 10) must give Began, Moved (15, 0) and then
			// Stationary. After release it gives one Ended, and the last extra frame adds nothing.
			EMInputPCMac mouse = new EMInputPCMac();
			List<string> clicks = new List<string>();
			mouse.ContactEvent += (id, phase, position, delta) => clicks.Add(id + " " + phase + " " + delta);
			Input.mousePosition = new Vector3(10, 10);
			Input.SetMouseButton(1, true);
			Mouse(mouse);
			Input.mousePosition = new Vector3(25, 10);
			Mouse(mouse);
			Mouse(mouse);
			Input.SetMouseButton(1, false);
			Mouse(mouse);
			Mouse(mouse);
			Assert.Equal(new[] { "1 Began (0, 0)", "1 Moved (15, 0)", "1 Stationary (0, 0)", "1 Ended (0, 0)" }, clicks);
		}

		[Fact]
		public void CombosPlayTheirNamedEffectWhichCountsAsSilentWhileMuted()
		{
			StartQuietRound();
			FXPlayer effects = GameObject.Find("CubesController").GetComponent<FXPlayer>();
			// Three bronze cubes must play comboespecial and three blue ones combocolor; after
			// muting, IsPlaying must report false.
			DropAll(CubeTypes.BronzeCube, CubeTypes.BronzeCube, CubeTypes.BronzeCube);
			Assert.Equal("comboespecial", effects.CurrentClip);
			DropAll(CubeTypes.BlueCube, CubeTypes.BlueCube, CubeTypes.BlueCube);
			Assert.Equal("combocolor", effects.CurrentClip);
			EMSoundServer.SINGLETON.MuteGameSound();
			Run("wait 0.6");
			Assert.False(effects.IsPlaying);
		}

		/// <summary>
		/// Replaces this frame's touches and steps one frame, so each call is one frame of touch
		/// input.
		/// </summary>
		static void Touches(params Touch[] touches)
		{
			Input.touches = touches;
			Player.Step();
		}

		/// <summary>
		/// Polls the mouse once before stepping, so the contact event for that poll is raised
		/// within the same frame.
		/// </summary>
		static void Mouse(EMInput input)
		{
			input.Update();
			Player.Step();
		}
	}
}
