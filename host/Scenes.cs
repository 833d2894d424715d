// The project's settings, the servers' persistent object and the four scenes, built in code with
// just the objects, names and inspector values that the game's scripts look up.
using System;
using System.IO;
using Constants;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Scene builders registered under the names the game's scripts load. Each one creates objects,
	/// adds components, wires their inspector fields and hides the windows that must start closed.
	/// </summary>
	public static class Scenes
	{
		/// <summary>Starts the game afresh: settings, the persistent servers, then "MainMenu".</summary>
		public static void Start(string dataFolder, string deviceId, float serverDelay = 0.1f)
		{
			Player.Reset();
			// The wait command turns seconds into frames with this value, so wait 1 steps
			// Math.Round(1 / (1/30f)) = 30 frames.
			Player.FrameTime = 1f / 30;
			// A portrait screen. LevelManager places floating messages at fractions of
			// Screen.width, for example 0.25 × 720 = 180 pixels.
			Screen.width = 720;
			Screen.height = 1280;
			// The folder must exist before the prefs file and the server store are written into
			// it; CreateDirectory does nothing when the folder already exists.
			Directory.CreateDirectory(dataFolder);
			// Set before the servers are built below, since EMProfileServer's Awake checks
			// PlayerPrefs for a saved name.
			PlayerPrefs.path = Path.Combine(dataFolder, "prefs.json");
			// These are the names LayerMask.NameToLayer resolves. Button puts every button on
			// "UI", so these must be set before any scene is built.
			LayerMask.names[0] = "Default";
			LayerMask.names[5] = "UI";
			LayerMask.names[8] = "Cube";
			LayerMask.names[9] = "RemovedCube";
			// Layers 5 (UI) and 9 (RemovedCube) are set to collide with no layer at all,
			// themselves included. Button colliders therefore never touch cubes, and layer 9
			// objects pass through everything.
			for (int layer = 0; layer < 32; layer++)
			{
				Physics2D.IgnoreLayerCollision(5, layer);
				Physics2D.IgnoreLayerCollision(9, layer);
			}
			// Scene names must match the strings handed to GoToScene and LoadLevel. The round is
			// registered as "Test1", which the Play and Replay buttons load.
			Player.AddScene("MainMenu", MainMenu);
			Player.AddScene("Test1", Round);
			Player.AddScene("GameOver", GameOver);
			Player.AddScene("HighScores", HighScores);

			// The persistent servers are created once here, outside any scene, with the command
			// line's data folder, device and delay. EMProfileServer and EMSceneServer call
			// DontDestroyOnLoad on themselves.
			Player.Build(() =>
			{
				GameObject servers = new GameObject("Servers");
				servers.AddComponent<AudioSource>();
				servers.AddComponent<EMSoundServer>();
				servers.AddComponent<EMInputServer>();
				servers.AddComponent<EMSceneServer>();
				servers.AddComponent<EMProfileServer>();
				Gamedonia server = servers.AddComponent<Gamedonia>();
				server.StorePath = Path.Combine(dataFolder, "server.json");
				server.DeviceId = deviceId;
				server.ResponseDelay = serverDelay;
				servers.AddComponent<GamedoniaScoreController>();
				servers.AddComponent<AndroidBackButton>();
			});
			// One frame is stepped after loading so that the first command sees the menu in place.
			Application.LoadLevel("MainMenu");
			Player.Step();
		}

		#region Scenes
		static void MainMenu()
		{
			MainCamera();
			// The logic object gets an FXPlayer with a "title" clip. The Play button's actions
			// also get it as their AuxGameObject.
			GameObject logic = Obj("MainMenuSceneLogic");
			Fx(logic, "title");
			MainMenuSceneLogic menu = logic.AddComponent<MainMenuSceneLogic>();
			GameObject ui = Obj("UI");
			NGUIBasicActions basic = ui.AddComponent<NGUIBasicActions>();

			GameObject play = Button("Play", ui.transform, 0, 3);
			Fx(play, "button");
			NGUIButtonActions playActions = Actions(play, logic, "Test1");
			// Three actions are appended in this order: fade the title voice, play the button
			// sound, then go to the scene, with "Test1" as the AuxString.
			OnClick(play, playActions.FadeAndStopTitleVoice, playActions.PlayButtonFX, playActions.GoToScene);
			Button("HighScores", ui.transform, 0, 1, () => basic.GoToScene("HighScores", false));
			HelpWindow help = Help(ui.transform, basic);
			Button("Help", ui.transform, 0, -1, () => basic.SwitchEnabled(help.gameObject));
			GameObject link = Button("MoreGames", ui.transform, 0, -3);
			OnClick(link, Actions(link, null, "https://example.com/more-games").OpenURL);

			// Both sound buttons sit at the same spot under "Sound". Each click mutes or unmutes,
			// then swaps which button is shown. Only SoundOn starts visible, and CheckMute gets it
			// along with the shared actions.
			GameObject sound = Obj("Sound", ui.transform, 2, -4.5f);
			NGUIBasicActions soundActions = sound.AddComponent<NGUIBasicActions>();
			soundActions.AudioIsOnButton = Button("SoundOn", sound.transform, 0, 0, soundActions.MuteGameSound, soundActions.SwitchAudioButtons);
			soundActions.AudioIsOffButton = Button("SoundOff", sound.transform, 0, 0, soundActions.UnmuteGameSound, soundActions.SwitchAudioButtons);
			soundActions.AudioIsOffButton.SetActive(false);
			CheckMute check = sound.AddComponent<CheckMute>();
			check.AudioIsOnButton = soundActions.AudioIsOnButton;
			check.Actions = soundActions;

			// The exit prompt starts hidden. Its Yes button ends the game through the basic
			// actions, and No closes the prompt through the menu logic.
			menu.ExitMessage = Obj("ExitMessage", ui.transform);
			Button("Yes", menu.ExitMessage.transform, -1, 0, basic.ExitGame);
			Button("No", menu.ExitMessage.transform, 1, 0, menu.CloseExitMessage);
			menu.ExitMessage.SetActive(false);
		}

		static void Round()
		{
			Camera main = MainCamera();
			// CameraFix gets the main camera and a factor of 5. The UI camera's viewport spans
			// world corners (-5, 8) and (5, 6), since a parentless Obj takes its local position as
			// its world position.
			CameraFix fix = main.gameObject.AddComponent<CameraFix>();
			fix.Cam = main;
			fix.Factor = 5;
			GameObject uiCamera = Obj("UICamera");
			uiCamera.AddComponent<Camera>();
			UIViewport viewport = uiCamera.AddComponent<UIViewport>();
			viewport.sourceCamera = main;
			viewport.topLeft = Obj("ViewTopLeft", null, -5, 8).transform;
			viewport.bottomRight = Obj("ViewBottomRight", null, 5, 6).transform;

			// A 3 by 1 floor collider at y = -6, with the spawner set at y = 8 above it.
			GameObject floor = Obj("Floor", null, 0, -6);
			floor.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
			floor.AddComponent<Floor>();
			GameObject cubes = Obj("CubesController");
			Fx(cubes, "combocolor", "comboespecial", "comborupias");
			cubes.AddComponent<CubesController>();
			Obj("CubeSpawner", null, 0, 8).AddComponent<CubeSpawner>();
			Obj("CubesInput").AddComponent<CubesInput>();

			PoolingSystem pool = Obj("PoolingSystem").AddComponent<PoolingSystem>();
			// One cube factory per type from YellowCube to DiamondCube, keyed by the type's name.
			// The loop variable is copied into cubeType because a for loop shares one variable
			// across iterations. Without the copy, every lambda would see the value left after the
			// loop ends.
			for (CubeTypes type = CubeTypes.YellowCube; type <= CubeTypes.DiamondCube; type++)
			{
				CubeTypes cubeType = type;
				pool.Register(type.ToString(), () => CubePrefab(cubeType));
			}
			// Bosses exist only for YellowCube to GreenCube. The key swaps "Cube" for "Boss", so
			// YellowCube gives YellowBoss, and bossType is copied for the same closure reason.
			for (CubeTypes type = CubeTypes.YellowCube; type <= CubeTypes.GreenCube; type++)
			{
				CubeTypes bossType = type;
				string name = type.ToString().Replace("Cube", "Boss");
				pool.Register(name, () => BossPrefab(name, bossType));
			}

			GameObject bosses = Obj("BossController");
			// One view per side, named from the enum as "LeftSide" and "RightSide", each with its
			// own slide sound, skeleton and side. BossController is added after both views exist.
			foreach (SideType side in new[] { SideType.Left, SideType.Right })
			{
				GameObject view = Obj(side + "Side", bosses.transform);
				Fx(view, "slide");
				Obj("JumpingCubes", view.transform).AddComponent<SkeletonAnimation>();
				view.AddComponent<SideViewController>().Side = side;
			}
			bosses.AddComponent<BossController>();

			GameObject levelObject = Obj("LevelManager");
			LevelManager level = levelObject.AddComponent<LevelManager>();
			NGUIBasicActions basic = levelObject.AddComponent<NGUIBasicActions>();
			// Both arrays list the left entry first, then the right, because LevelManager indexes
			// them by (int)side.
			level.ScoreLabel = Label("Score", levelObject.transform, 0, 8.3f);
			level.LifeBars = new[] { Obj("LeftLifeBar", levelObject.transform, -3, 7.5f).AddComponent<UISprite>(), Obj("RightLifeBar", levelObject.transform, 3, 7.5f).AddComponent<UISprite>() };
			level.InvincibleMarkers = new[] { Obj("LeftInvincible", levelObject.transform, -3, 7), Obj("RightInvincible", levelObject.transform, 3, 7) };
			Button("Pause", levelObject.transform, 4, 8.3f, level.Pause);
			// The pause window is left active here. LevelManager.Start calls Resume, which hides
			// it and sets the time scale back to 1.
			level.PauseWindow = Obj("PauseWindow", levelObject.transform);
			Button("Resume", level.PauseWindow.transform, 0, 1, level.Resume);
			GameObject home = Button("Home", level.PauseWindow.transform, 0, -1);
			NGUIButtonActions homeActions = Actions(home, null, "MainMenu");
			OnClick(home, homeActions.StopBGMusicWithDeafultFade, homeActions.GoToScene);
			level.TutorialWindow = Help(levelObject.transform, basic);
		}

		static void GameOver()
		{
			MainCamera();
			GameObject window = Obj("GameOverWindow");
			Fx(window, "gameover");
			GameOverGUIController controller = window.AddComponent<GameOverGUIController>();
			GameObject submit = Button("Submit", window.transform, 0, -2);
			OnClick(submit, Actions(submit, window).SendScoreToGamedonia);
			// Home and Replay take circle colliders; every other button gets a box collider
			// through the non-generic Button.
			GameObject home = Button<CircleCollider2D>("Home", window.transform, -2, -4);
			NGUIButtonActions homeActions = Actions(home, null, "MainMenu");
			OnClick(home, homeActions.StopBGMusicWithDeafultFade, homeActions.GoToScene);
			GameObject replay = Button<CircleCollider2D>("Replay", window.transform, 2, -4);
			OnClick(replay, Actions(replay, null, "Test1").GoToScene);
			// The name field is a label with a box collider. The type command writes into it,
			// using a path such as "GameOverWindow/NameField", only while that collider is
			// enabled.
			GameObject nameField = Label("NameField", window.transform, 0, 0).gameObject;
			nameField.AddComponent<BoxCollider2D>();
			Obj("Background", nameField.transform).AddComponent<UISprite>();
			Label("Label", window.transform, 0, 4).gameObject.AddComponent<TweenScale>();
			Label("Score", window.transform, 0, 2);
			Label("MyRecordLabel", window.transform, 0, 1);

			// The loading window is hidden only after the three dialogs are built. Each dialog
			// starts hidden, with a close button aimed at the window.
			controller.LoadingWindow = Obj("LoadingWindow", window.transform);
			controller.LoadingWindow.AddComponent<GameOverLoadingWindowController>();
			controller.ErrorWindow = Dialog("ErrorWindow", window, a => a.GameOverHideErrorWindow);
			controller.SubmitOkWindow = Dialog("SubmitOkWindow", window, a => a.GameOverHideSubmitOkWindow);
			controller.InvalidNameWindow = Dialog("InvalidNameWindow", window, a => a.GameOverHideInvalidNameWindow);
			controller.LoadingWindow.SetActive(false);
		}

		static void HighScores()
		{
			MainCamera();
			GameObject managerObject = Obj("HighScoresManager");
			HighScoresManager manager = managerObject.AddComponent<HighScoresManager>();
			NGUIBasicActions basic = managerObject.AddComponent<NGUIBasicActions>();
			// Ten rows, Row1 to Row10, step down 0.8 from y = 4, so Row10 sits at 4 - 0.8 × 9 =
			// -3.2. Their children Position, Name and Score are the names
			// HighScoresManager.SetLabel looks up. The rows start hidden until scores fill them.
			manager.Rows = new Transform[10];
			for (int i = 0; i < manager.Rows.Length; i++)
			{
				manager.Rows[i] = Obj("Row" + (i + 1), managerObject.transform, 0, 4 - 0.8f * i).transform;
				Label("Position", manager.Rows[i], -2, 0);
				Label("Name", manager.Rows[i], 0, 0);
				Label("Score", manager.Rows[i], 2, 0);
				manager.Rows[i].gameObject.SetActive(false);
			}
			manager.LoadingWindow = Obj("LoadingWindow", managerObject.transform);
			manager.LoadingWindow.AddComponent<ScoreBoardsLoadingWindowController>();
			manager.LoadingWindow.SetActive(false);
			manager.ErrorWindow = Obj("ErrorWindow", managerObject.transform);
			manager.ErrorWindow.AddComponent<ScoreBoardsErrorWindowController>();
			manager.ErrorWindow.SetActive(false);
			Button("TopTen", managerObject.transform, -2, -4.5f, () => basic.ShowTopTenScoresPage(managerObject));
			Button("MyScore", managerObject.transform, 0, -4.5f, () => basic.ShowMyScorePage(managerObject));
			Button("Back", managerObject.transform, 2, -4.5f, () => basic.GoToScene("MainMenu", false));
		}
		#endregion

		#region Prefabs
		static GameObject CubePrefab(CubeTypes type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<BoxCollider2D>();
			go.AddComponent<Rigidbody2D>();
			Fx(go, "land");
			Cube cube = go.AddComponent<Cube>();
			cube.CubeType = type;
			// Only concrete cubes get a drag resistance of 1; all other types get 0.
			cube.DragResitance = type == CubeTypes.ConcreteCube ? 1 : 0;
			return go;
		}

		static GameObject BossPrefab(string name, CubeTypes type)
		{
			// The Boss component sits on the child "Boss" with its skeleton and sounds. The root
			// carries the pool key as its name, an invincibility speaker and a shield that starts
			// hidden.
			GameObject root = new GameObject(name);
			GameObject body = Obj("Boss", root.transform);
			Fx(body, "correct", "incorrect", "cubeinvencible");
			body.AddComponent<SkeletonAnimation>();
			Boss boss = body.AddComponent<Boss>();
			boss.Type = type;
			// Every boss starts with 100 life points. CorrectFX and IncorrectFX name the clips
			// given to the body above.
			boss.InitLifePoints = 100;
			boss.IdleAnimation = "IDLE";
			boss.CorrectAnimation = "CORRECT";
			boss.IncorrectAnimation = "INCORRECT";
			boss.CorrectFX = "correct";
			boss.IncorrectFX = "incorrect";
			Fx(Obj("InvencibleSpeaker", root.transform), "invencible");
			GameObject shield = Obj("Shield", root.transform);
			shield.AddComponent<AudioSource>().clip = new AudioClip("shield");
			shield.SetActive(false);
			return root;
		}
		#endregion

		#region Helpers
		static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
		{
			GameObject go = new GameObject(name);
			// The parent is set before localPosition so that x and y are relative to it; with no
			// parent they are world coordinates.
			go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y);
			return go;
		}

		static Camera MainCamera()
		{
			GameObject go = Obj("Main Camera");
			// The tag makes this the camera that Camera.main returns, which Commands.Show and
			// LevelManager's floating messages use.
			go.tag = "MainCamera";
			return go.AddComponent<Camera>();
		}

		static UILabel Label(string name, Transform parent, float x, float y)
		{
			return Obj(name, parent, x, y).AddComponent<UILabel>();
		}

		static GameObject Button(string name, Transform parent, float x, float y, params Action[] onClick)
		{
			return Button<BoxCollider2D>(name, parent, x, y, onClick);
		}

		static GameObject Button<TCollider>(string name, Transform parent, float x, float y, params Action[] onClick) where TCollider : Collider2D, new()
		{
			GameObject go = Obj(name, parent, x, y);
			// Buttons go on the UI layer, which Start set to ignore every physics layer.
			// NameToLayer works only after Start has named layer 5.
			go.layer = LayerMask.NameToLayer("UI");
			go.AddComponent<TCollider>();
			go.AddComponent<UIButton>();
			OnClick(go, onClick);
			return go;
		}

		static void OnClick(GameObject button, params Action[] actions)
		{
			// The actions are appended after any already on the button, in the given order; an
			// empty list adds nothing.
			button.GetComponent<UIButton>().onClick.AddRange(actions);
		}

		static NGUIButtonActions Actions(GameObject button, GameObject target, string text = "")
		{
			NGUIButtonActions actions = button.AddComponent<NGUIButtonActions>();
			actions.AuxGameObject = target;
			actions.AuxString = text;
			return actions;
		}

		/// <summary>A hidden window of the game over screen with its close button.</summary>
		static GameObject Dialog(string name, GameObject owner, Func<NGUIButtonActions, Action> close)
		{
			GameObject dialog = Obj(name, owner.transform);
			GameObject button = Button("Close", dialog.transform, 0, -1);
			// close picks the hide method from an NGUIButtonActions on the button, and that
			// object's AuxGameObject is the game over window.
			OnClick(button, close(Actions(button, owner)));
			dialog.SetActive(false);
			return dialog;
		}

		static void Fx(GameObject go, params string[] clips)
		{
			// One AudioSource per clip, in the given order, then a single FXPlayer.
			foreach (string clip in clips) go.AddComponent<AudioSource>().clip = new AudioClip(clip);
			go.AddComponent<FXPlayer>();
		}

		/// <summary>The help window with its paginator (next, back) and a close button; it hides itself at start.</summary>
		static HelpWindow Help(Transform parent, NGUIBasicActions actions)
		{
			GameObject go = Obj("HelpWindow", parent);
			HelpWindow help = go.AddComponent<HelpWindow>();
			help.Window = Obj("Background", go.transform).AddComponent<UISprite>();
			help.HelpImage = Obj("Image", go.transform, 0, 1).AddComponent<UI2DSprite>();
			help.TextHelp = Label("Caption", go.transform, 0, 3);
			// One sprite per tutorial step, named help0 to help5. Page i therefore matches
			// TutorialSteps value i, which LevelManager.ShowTutorial sets as Index.
			help.HelpSprites = new Sprite[TutorialInfo.TutorialStepsCount];
			for (int i = 0; i < help.HelpSprites.Length; i++) help.HelpSprites[i] = new Sprite { name = "help" + i };
			help.ScrollController = Obj("Paginator", go.transform, 0, -3);
			help.PageMarker = Obj("PageMarker", help.ScrollController.transform).transform;
			help.NextButton = Button("Next", help.ScrollController.transform, 2, 0, help.NexPage).GetComponent<UIButton>();
			help.BackButton = Button("Back", help.ScrollController.transform, -2, 0, help.PreviousPage).GetComponent<UIButton>();
			// Close toggles the whole help window through SwitchEnabled, as the menu's Help button
			// does.
			Button("Close", go.transform, 2, 4, () => actions.SwitchEnabled(go));
			return help;
		}
		#endregion
	}
}
