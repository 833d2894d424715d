namespace Constants
{
    /// <summary>
    /// One level per difficulty, indexed by (int)DifficultyLevel; a level starts when the player's
    /// score reaches its StartScore.
    /// </summary>
    public static class GameplayInfo
    {
        public enum DifficultyLevel
        {
            Easy = 0,
            Medium = 1,
            Hard = 2,
        }

        public class Level
        {
            public int StartScore;
            /// <summary>
            /// Boss life drained per second.
            /// </summary>
            public float DiePerSecond;
            public float SpawnInterval;
            public int MaxCubes;
            /// <summary>
            /// Cumulative thresholds of a 0 to 100 roll: threshold i picks cube type i, and a roll
            /// above them all picks the next type (four thresholds give the colours and concrete).
            /// </summary>
            public int[] SpawnProbabilities;
        }

        public static readonly Level[] Levels = new Level[]
        {
            new Level { StartScore = 0, DiePerSecond = 2.0f, SpawnInterval = 1.5f, MaxCubes = 10, SpawnProbabilities = new int[] { 22, 44, 66, 88 } },
            new Level { StartScore = 300, DiePerSecond = 3.0f, SpawnInterval = 1.2f, MaxCubes = 12, SpawnProbabilities = new int[] { 21, 42, 63, 84 } },
            new Level { StartScore = 1000, DiePerSecond = 4.0f, SpawnInterval = 1.0f, MaxCubes = 14, SpawnProbabilities = new int[] { 20, 40, 60, 80 } },
        };
    }
}
