namespace Constants
{
    public static class ComboConstants
    {
        /// <summary>
        /// Score per cube, indexed by CubeTypes 0 to 8: four colours, concrete, then the gems.
        /// </summary>
        public static readonly int[] Rewards = new int[] { 10, 10, 10, 10, 5, 50, 100, 200, 500 };

        /// <summary>
        /// Seconds of boss invincibility per gem, Bronze to Diamond.
        /// </summary>
        public static readonly float[] Invencibilities = new float[] { 3.0f, 5.0f, 8.0f, 12.0f };

        public const float WildcardMultiplier = 1.5f;

        /// <summary>
        /// A combo's cubes flash every BlinkTime seconds until TotalBlinkTime has passed.
        /// </summary>
        public const float BlinkTime = 0.1f;
        public const float TotalBlinkTime = 1.0f;
    }
}
