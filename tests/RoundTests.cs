/*
 * Checks the round's rules: stacking, combos of three matching cubes, wildcards and gems, thrown
 * cubes against the two bosses, boss replacement, the spawner's picks and rate, and the rainbow
 * colours. Most tests call StartQuietRound so that only cubes placed by Drop and DropAll are in
 * play. They then compare the stack from bottom to top, the score against ComboConstants rewards,
 * and the life bars. Results are read after the waits those helpers add, so they assume the cubes
 * have settled.
 */
using System.Collections.Generic;
using System.Linq;
using Constants;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RoundTests : GameTest
	{
		/// <summary>
		/// Cube types from bottom to top, since Cubes orders by height.
		/// </summary>
		static CubeTypes[] Stack() { return Cubes().Select(c => c.CubeType).ToArray(); }

		[Fact]
		public void DroppedCubesStackAndThreeOfOneColourEvolve()
		{
			StartQuietRound();
			Drop(CubeTypes.BlueCube);
			Drop(CubeTypes.YellowCube);
			Drop(CubeTypes.YellowCube);
			// Each cube settles one unit above the last, the first at -5.
			Assert.Equal(new[] { -5f, -4f, -3f }, Cubes().Select(c => (float)System.Math.Round(c.transform.position.y, 2)));
			DropAll(CubeTypes.YellowCube);

			// Three yellows score three times the yellow reward and become one bronze cube, which
			// drops to -4 on top of the blue.
			Assert.Equal(3 * ComboConstants.Rewards[(int)CubeTypes.YellowCube], LevelManager.SINGLETON.PlayerScore);
			Assert.Equal(new[] { CubeTypes.BlueCube, CubeTypes.BronzeCube }, Stack());
			Assert.Equal(-4f, Cubes()[1].transform.position.y, 2);
		}

		[Fact]
		public void AThrownCubeHealsItsOwnColourAndHurtsAnother()
		{
			StartQuietRound();
			// Disabling and enabling the input again must leave throwing working.
			CubesInput.SINGLETON.enabled = false;
			CubesInput.SINGLETON.enabled = true;
			float right = Life(SideType.Right);
			// A yellow cube thrown right raises the right life bar, scores the yellow reward once
			// and leaves no cubes behind.
			Throw(Drop(CubeTypes.YellowCube), SideType.Right);
			Assert.True(Life(SideType.Right) > right);
			Assert.Equal(ComboConstants.Rewards[(int)CubeTypes.YellowCube], LevelManager.SINGLETON.PlayerScore);
			Assert.Empty(Cubes());

			Cube red = Drop(CubeTypes.RedCube);
			float left = Life(SideType.Left);
			Throw(red, SideType.Left);
			// A red cube thrown left takes between 0.25 and 0.27 off the left bar and adds nothing
			// to the score.
			Assert.InRange(Life(SideType.Left), left - 0.27f, left - 0.25f);
			Assert.Equal(ComboConstants.Rewards[(int)CubeTypes.YellowCube], LevelManager.SINGLETON.PlayerScore);
		}

		[Fact]
		public void AMatchingComboAboveEasySwapsTheBossAndADeadBossEndsTheRound()
		{
			StartQuietRound();
			// The second level's start score moves the difficulty to Medium, where a blue combo
			// must swap the left boss to another colour while the right boss stays yellow.
			LevelManager.SINGLETON.PlayerScore = GameplayInfo.Levels[1].StartScore;
			Assert.Equal(GameplayInfo.DifficultyLevel.Medium, LevelManager.SINGLETON.DifficultyLevel);
			DropAll(CubeTypes.BlueCube, CubeTypes.BlueCube, CubeTypes.BlueCube);
			Run("wait 3");
			Assert.NotEqual(CubeTypes.BlueCube, BossOn(SideType.Left).Type);
			Assert.Equal(CubeTypes.YellowCube, BossOn(SideType.Right).Type);

			// Forty more seconds end the round through a dead boss, and the game-over window shows
			// the start score plus 30.
			Run("wait 40");
			Assert.Equal("GameOver", Application.loadedLevelName);
			Assert.Equal((GameplayInfo.Levels[1].StartScore + 30).ToString(), Text("GameOverWindow/Score"));
		}

		[Fact]
		public void WildcardsJoinCombosAndTrailingOnesSurviveABrokenChain()
		{
			StartQuietRound();
			// Nothing scores until the fifth drop completes the chain. It then scores (int)(10 × 3
			// × WildcardMultiplier), leaving the red below and a bronze above it.
			DropAll(CubeTypes.RedCube, CubeTypes.ConcreteCube, CubeTypes.YellowCube, CubeTypes.YellowCube);
			Assert.Equal(0, LevelManager.SINGLETON.PlayerScore);
			DropAll(CubeTypes.YellowCube);
			Assert.Equal((int)(10 * 3 * ComboConstants.WildcardMultiplier), LevelManager.SINGLETON.PlayerScore);
			Assert.Equal(new[] { CubeTypes.RedCube, CubeTypes.BronzeCube }, Stack());
		}

		[Fact]
		public void ConcreteOnlyCombosScoreOnceAndGemsEvolveInOrder()
		{
			StartQuietRound();
			// Three concrete cubes alone score once, (int)(5 × 3 × 3 × WildcardMultiplier), and
			// two seconds later have become one diamond.
			DropAll(CubeTypes.ConcreteCube, CubeTypes.ConcreteCube, CubeTypes.ConcreteCube);
			Run("wait 2");
			Assert.Equal(new[] { CubeTypes.DiamondCube }, Stack());
			Assert.Equal((int)(5 * 3 * 3 * ComboConstants.WildcardMultiplier), LevelManager.SINGLETON.PlayerScore);

			DropAll(CubeTypes.SilverCube, CubeTypes.SilverCube, CubeTypes.SilverCube);
			Assert.Equal(new[] { CubeTypes.DiamondCube, CubeTypes.GoldenCube }, Stack());
			// Only two diamonds sit together above the golden cube, so nothing combines.
			DropAll(CubeTypes.DiamondCube, CubeTypes.DiamondCube);
			Assert.Equal(new[] { CubeTypes.DiamondCube, CubeTypes.GoldenCube, CubeTypes.DiamondCube, CubeTypes.DiamondCube }, Stack());
		}

		[Fact]
		public void TheSpawnerDropsAtTheLevelRateUpToItsLimit()
		{
			// The spawner's first cube must arrive between 1.4 and 1.6 seconds after Play.
			Run("click UI/Play", "wait 1.4");
			Assert.Empty(Cubes());
			Run("wait 0.2");
			Cubes().Single().Destroy();

			CubeSpawner.SINGLETON.enabled = false;
			// Alternating colours fill the stack to the first level's MaxCubes without a combo.
			// The spawner must then add nothing in three seconds, and must refill the one thrown
			// away within two.
			for (int i = 0; i < GameplayInfo.Levels[0].MaxCubes; i++) Drop(i % 2 == 0 ? CubeTypes.BlueCube : CubeTypes.RedCube);
			CubeSpawner.SINGLETON.enabled = true;
			Run("wait 3");
			Assert.Equal(GameplayInfo.Levels[0].MaxCubes, Cubes().Length);
			Throw(Cubes().Last(), SideType.Left);
			Run("wait 2");
			Assert.Equal(GameplayInfo.Levels[0].MaxCubes, Cubes().Length);
		}

		[Fact]
		public void TheSpawnerPicksEveryColourAndConcreteButNeverThreeInARow()
		{
			Run("click UI/Play");
			// A fixed seed makes the 25 picks repeatable; each cube is taken and destroyed as soon
			// as it appears, waiting up to 60 frames for it.
			UnityEngine.Random.seed = 1;
			List<CubeTypes> dropped = new List<CubeTypes>();
			for (int i = 0; i < 25; i++)
			{
				for (int frame = 0; frame < 60 && Cubes().Length == 0; frame++) Run("frames 1");
				Cube cube = Cubes().Single();
				dropped.Add(cube.CubeType);
				cube.Destroy();
			}
			Assert.All(dropped, type => Assert.InRange(type, CubeTypes.YellowCube, CubeTypes.ConcreteCube));
			Assert.Equal(5, dropped.Distinct().Count());
			// Indices from 2 on compare each pick with the two before it.
			Assert.DoesNotContain(Enumerable.Range(2, dropped.Count - 2), i => dropped[i] == dropped[i - 1] && dropped[i] == dropped[i - 2]);
		}

		[Fact]
		public void GemsScoreAndStackInvincibilityThatBlocksWrongColoursAndGemCombosHeal()
		{
			StartQuietRound();
			// Two bronze cubes thrown left score twice the bronze reward and make the left side
			// invincible. A red thrown then leaves the bar unchanged for 3.5 seconds; once
			// invincibility ends the bar is lower, and a silver combo raises it again.
			Throw(Drop(CubeTypes.BronzeCube), SideType.Left);
			Throw(Drop(CubeTypes.BronzeCube), SideType.Left);
			Assert.Equal(2 * ComboConstants.Rewards[(int)CubeTypes.BronzeCube], LevelManager.SINGLETON.PlayerScore);
			Assert.True(Active("LevelManager/LeftInvincible"));
			float life = Life(SideType.Left);
			Throw(Drop(CubeTypes.RedCube), SideType.Left);
			Run("wait 3.5");
			Assert.True(Active("LevelManager/LeftInvincible"));
			Assert.Equal(life, Life(SideType.Left));
			Run("wait 3");
			Assert.False(Active("LevelManager/LeftInvincible"));

			float hurt = Life(SideType.Left);
			Assert.True(hurt < life);
			DropAll(CubeTypes.SilverCube, CubeTypes.SilverCube, CubeTypes.SilverCube);
			Assert.True(Life(SideType.Left) > hurt);
		}

		[Fact]
		public void NewBossesAvoidTheLastDeadAndTheLivingColoursAndGreenOnEasyAndComeInWhole()
		{
			StartQuietRound();
			Throw(Drop(CubeTypes.RedCube), SideType.Left);
			// Six kills alternate sides; each new boss must differ from the one just killed, from
			// the living boss and from green, and must arrive at nearly full life.
			for (int i = 0; i < 6; i++)
			{
				SideType side = (SideType)(i % 2), other = (SideType)(1 - i % 2);
				CubeTypes dead = BossOn(side).Type;
				BossController.SINGLETON.KillAndSpawnNewBoss(side);
				Run("wait 1.5");
				Assert.DoesNotContain(BossOn(side).Type, new[] { dead, BossOn(other).Type, CubeTypes.GreenCube });
				Assert.InRange(Life(side), 0.95f, 1f);
			}
		}

		[Fact]
		public void TheComboRainbowTurnsThroughSixSectors()
		{
			// Hues at the centre of each 60-degree sector, 30 to 330 degrees, are passed as a
			// fraction of a turn; every result has one channel at 1, one at 0 and one at 0.5.
			string[] sectors = Enumerable.Range(0, 6).Select(k => RainbowEffect.GetRainbowColor((k * 60 + 30) / 360f, 1).ToString()).ToArray();
			Assert.Equal(new[] { "RGBA(1, 0.5, 0, 1)", "RGBA(0.5, 1, 0, 1)", "RGBA(0, 1, 0.5, 1)", "RGBA(0, 0.5, 1, 1)", "RGBA(0.5, 0, 1, 1)", "RGBA(1, 0, 0.5, 1)" }, sectors);
			Assert.Equal("RGBA(1, 0.6, 0, 1)", RainbowEffect.GetRainbowColor(1, 0).ToString());
		}
	}
}
