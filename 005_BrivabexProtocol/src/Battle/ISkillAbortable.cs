/*
 * Checks whether a skill can be aborted and builds the matching abort command.
 */
namespace Brivabex.Protocol.Battle {
public interface ISkillAbortable
{
    bool CanAbort();

    Command.IArgs CreateAbortCommand();
}
}
