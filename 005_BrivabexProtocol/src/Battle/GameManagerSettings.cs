using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 游戏管理器设置
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class GameManagerSettings : SimulatorObject.ISettings
    {
    }

}
