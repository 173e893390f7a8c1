/*
 * Pairs a platform id with its login channel as an IPlatform; disposing the platform also disposes
 * the channel, so the channel belongs to it.
 */
using Brivabex.Protocol.Messages;
using Dvm;

namespace Brivabex.Platforms
{
    class DefaultPlatform : DisposableObject,IPlatform
    {
        public DefaultPlatform(PlatformId id,IChannel channel)
        {
            Id = id;
            Channel = channel;
        }

        protected override void DisposeManaged()
        {
            Channel.Dispose();

            base.DisposeManaged();
        }

        public PlatformId Id { get; private set; }
        public IChannel Channel { get; private set; }
    }
}
