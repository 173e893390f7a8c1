/*
 * Checks whether a skill can be released and builds the release command.
 */
namespace Brivabex.Protocol.Battle {
public interface ISkillReleasable
{
    bool CanRelease();

    Command.IArgs CreateReleaseCommand();
}
}
