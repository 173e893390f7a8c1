using Brivabex.Protocol.Messages;
using Dvm;
using System;

namespace Brivabex.Platforms
{
    /// <summary>
    /// Platform login channel: login results come back through OnLogin as a string and JSON data.
    /// </summary>
    interface IChannel : IDisposable
    {
        string Id { get; }

        /// <summary>
        /// 初始化完成
        /// </summary>
        bool InitializationCompleted { get; }

        /// <summary>
        /// 拉起登陆窗口
        /// </summary>
        void Login();

        Action<string, string/*Json数据*/> OnLogin { get; set; }

        /// <summary>
        /// 是否存在用户中心
        /// </summary>
        bool HasUserCenter();

        /// <summary>
        /// 显示用户中心
        /// </summary>
        void UserCenter();

        /// <summary>
        /// 是否显示登出按钮
        /// </summary>
        bool HasLogout();

        /// <summary>
        /// 登出
        /// </summary>
        void Logout();
    }
}
