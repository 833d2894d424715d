/*
 * Enumerates the cube kinds; None sits at -1, outside the 0 to 8 range used by real cubes.
 */
namespace Constants
{
    public enum CubeTypes
    {
        None = -1,
        YellowCube = 0,
        BlueCube = 1,
        RedCube = 2,
        GreenCube = 3,
        ConcreteCube = 4,
        BronzeCube = 5,
        SilverCube = 6,
        GoldenCube = 7,
        DiamondCube = 8,
    }
}
