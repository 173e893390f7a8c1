using System;
using Dvm;

namespace Brivabex.Users
{
    /// <summary>
    /// A request sent through a User. A blocking request is sent by whoever runs it (a
    /// RequestDirector); a non-blocking one is sent at once and polled until IsCompleted.
    /// </summary>
    interface IRequest
    {
        event Action OnRequestSent;
        event Action OnResponseReceived;

        User User { get; }
        Message RequestMessage { get; }
        /// <summary>
        /// Null until a response arrives, and still null after a timeout or a dropped stream.
        /// </summary>
        Message ResponseMessage { get; }
        bool IsCompleted { get; }
        bool IsBlocking { get; }

        void Send();
        void Complete();
        void Retry();
    }
}
