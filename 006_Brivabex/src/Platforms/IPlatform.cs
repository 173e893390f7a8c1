/*
 * Platform contract exposing its PlatformId and login channel. Optional sharing interfaces take
 * Texture2D inputs for structured and photo shares.
 */
using Brivabex.Protocol.Messages;
using System;

namespace Brivabex.Platforms
{
    interface IPlatform : IDisposable
    {
        PlatformId Id { get; }

        IChannel Channel { get; }
    }

    interface IShareStructure
    {
        void ShareStructure(UnityEngine.Texture2D icon, string title, string desc);
    }

    interface ISharePhoto
    {
        void SharePhoto(UnityEngine.Texture2D photo);
    }
}
