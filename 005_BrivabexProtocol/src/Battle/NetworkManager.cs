/*
 * An entity that attaches one ClientAuthentication component during its own initialization and
 * keeps it for direct access.
 */
namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 网络管理器。
    /// </summary>
    public sealed class NetworkManager : Entity
    {
        /// <summary>
        /// 客户端授权组件。
        /// </summary>
        public ClientAuthentication ClientAuthentication { get; private set; }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            ClientAuthentication = AddComponent<ClientAuthentication>();
        }
    }
}
