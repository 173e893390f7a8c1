namespace Brivabex.Protocol.Users
{
    /// <summary>
    /// Marks a user context that can be handed to config lookups, such as the mission context
    /// passed to EveryDayMission.GetRandomMissionGroup.
    /// </summary>
    public interface IContext
    {
    }
}
