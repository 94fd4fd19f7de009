/*
 * Milestone progress states, from not started through to claimed, numbered 1 to 4.
 */
namespace GooglePlayGames.BasicApi.Quests
{
    public enum MilestoneState
    {
        NotStarted = 1,
        NotCompleted = 2,
        CompletedNotClaimed = 3,
        Claimed = 4,
    }
}
