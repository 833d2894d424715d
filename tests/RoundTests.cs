using System.Linq;
using Constants;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RoundTests : GameTest
	{
		[Fact]
		public void DroppedCubesStackAndThreeOfOneColourEvolve()
		{
			StartQuietRound();
			Drop(CubeTypes.BlueCube);
			Drop(CubeTypes.YellowCube);
			Drop(CubeTypes.YellowCube);
			Assert.Equal(new[] { -5f, -4f, -3f }, Cubes().Select(c => (float)System.Math.Round(c.transform.position.y, 2)));
			Drop(CubeTypes.YellowCube);
			Run("wait 1.5");

			Assert.Equal(3 * ComboConstants.Rewards[(int)CubeTypes.YellowCube], LevelManager.SINGLETON.PlayerScore);
			Assert.Equal(new[] { CubeTypes.BlueCube, CubeTypes.BronzeCube }, Cubes().Select(c => c.CubeType));
			Assert.Equal(-4f, Cubes()[1].transform.position.y, 2);
		}
	}
}
