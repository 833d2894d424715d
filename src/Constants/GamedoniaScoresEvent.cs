/*
 * Outcomes of submitting a score and of fetching leaderboard data, split into success, failure and
 * empty results for all scores and the player's own.
 */
namespace Constants
{
    public enum GamedoniaScoresEvent
    {
        SubmitSuccessfull = 0,
        SubmitFail = 1,
        SubmitFailLowerScore = 2,
        RecieveDataSuccesfull = 3,
        RecieveDataFail = 4,
        RecieveDataEmpty = 5,
        RecieveMyScoreDataSuccesfull = 6,
        RecieveMyScoreDataFail = 7,
        RecieveMyScoreDataEmkpty = 8
    }
}
