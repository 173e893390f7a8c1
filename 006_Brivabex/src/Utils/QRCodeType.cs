namespace Brivabex.Utils
{
    /// <summary>
    /// The type part of a QR code's "Type/value" text, parsed by name.
    /// </summary>
    enum QRCodeType
    {
        LobbyTeamInvitation,
        EnterTeamRoom,
    }
}
