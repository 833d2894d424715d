/*
 * Names the three horizontal positions, numbered 0 to 2.
 */
namespace Constants
{
    public enum SideType
    {
        Left = 0,
        Right = 1,
        Center = 2,
    }
}
