namespace Constants
{
    public static class TutorialInfo
    {
        /// <summary>
        /// In the order of the help window's pages and captions.
        /// </summary>
        public enum TutorialSteps
        {
            Swipe = 0,
            Combo = 1,
            Bosses1 = 2,
            Bosses2 = 3,
            MonsterSwap = 4,
            Rupie = 5,
        }

        public const int TutorialStepsCount = 6;
    }
}
