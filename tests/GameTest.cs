using System;
using System.IO;
using System.Linq;
using Constants;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Starts the game as the host does, in a data folder of its own; no script may throw.</summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		protected readonly StringWriter Log = new StringWriter();

		protected GameTest()
		{
			Player.Log = Log.WriteLine;
			Commands.Out = Log;
			Scenes.Start(Data, "device-1");
		}

		public void Dispose()
		{
			Directory.Delete(Data, true);
			Assert.True(Player.Errors + Commands.Failures == 0, Log.ToString());
			Commands.Failures = 0;
		}

		protected static void Run(params string[] lines)
		{
			foreach (string line in lines) Commands.Run(line);
		}

		protected static bool Active(string path) { return GameObject.Find(path) != null; }
		protected static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
		protected static Vector2 OnScreen(Component c) { return Camera.main.WorldToScreenPoint(c.transform.position); }
		protected static Cube[] Cubes() { return UnityEngine.Object.FindObjectsOfType<Cube>().OrderBy(c => c.transform.position.y).ToArray(); }
		protected static float Life(SideType side) { return LevelManager.SINGLETON.LifeBars[(int)side].fillAmount; }

		protected static Boss BossOn(SideType side)
		{
			return UnityEngine.Object.FindObjectsOfType<Boss>().Single(b => b.transform.parent.parent.name == side + "Side");
		}

		/// <summary>Into a round with the spawner stopped, once both bosses are in.</summary>
		protected static void StartQuietRound()
		{
			Run("click UI/Play");
			CubeSpawner.SINGLETON.enabled = false;
			Run("wait 1.5");
		}

		/// <summary>A cube let fall just above the stack, as the spawner and combos add them.</summary>
		protected static Cube Drop(CubeTypes type)
		{
			Cube[] cubes = Cubes();
			float top = cubes.Length == 0 ? -5.5f : cubes.Last().transform.position.y + 0.5f;
			Cube cube = CubeSpawner.SINGLETON.AddCube(type, top + 0.6f);
			CubesController.SINGLETON.AddCube(cube);
			Run("wait 0.5");
			return cube;
		}

		protected static void DropAll(params CubeTypes[] types)
		{
			foreach (CubeTypes type in types) Drop(type);
			Run("wait 1.5");
		}

		protected static void Throw(Cube cube, SideType side)
		{
			Commands.Drag(OnScreen(cube), OnScreen(cube) + new Vector2(side == SideType.Left ? -100 : 100, 0));
		}

		/// <summary>Ends a round with that score, as a fallen stack does.</summary>
		protected static void EndRound(int score)
		{
			EMSceneServer.SINGLETON.GoToScene("Test1", false);
			Run("frames 1");
			LevelManager.SINGLETON.PlayerScore = score;
			EMSceneServer.SINGLETON.GoToScene("GameOver", false);
			Run("frames 2");
		}

		protected static void Submit(string name)
		{
			Run("type GameOverWindow/NameField " + name, "click GameOverWindow/Submit", "wait 1");
		}
	}
}
