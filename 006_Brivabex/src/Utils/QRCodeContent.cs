/*
 * Parses QR code text of the form type/value into typed content. The part before the first slash
 * must be a QRCodeType name. Parse hands the rest to the matching subclass, and only
 * LobbyTeamInvitation is handled. The Try variants turn any exception into false.
 * JoinLobbyTeamContent.ToString writes the same type/value shape back.
 */
using Brivabex.Protocol.LobbyTeams;
using System;
using UnityEngine;

namespace Brivabex.Utils
{
    class QRCodeContent
    {
        public readonly QRCodeType Type;

        public QRCodeContent(QRCodeType type)
        {
            Type = type;
        }

        public static QRCodeType ParseType(string code)
        {
            // Splitting into at most two parts keeps any further slashes in the value;
            // "LobbyTeamInvitation/a/b" gives the value "a/b".
            var content = code.Split(Seperator, 2);
            // Enum.Parse is case-sensitive and also accepts numeric strings.
            return (QRCodeType)Enum.Parse(typeof(QRCodeType), content[0]);
        }

        public static bool TryParseType(string code, out QRCodeType type)
        {
            try
            {
                type = ParseType(code);
                return true;
            }
            catch
            {
                type = default(QRCodeType);
                return false;
            }
        }

        public static QRCodeContent Parse(string code)
        {
            var content = code.Split(Seperator, 2);

            var type = (QRCodeType)Enum.Parse(typeof(QRCodeType), content[0]);
            switch (type)
            {
                case QRCodeType.LobbyTeamInvitation:
                    // A code without a slash has no content[1], so this throws
                    // IndexOutOfRangeException, which TryParse reports as false.
                    return JoinLobbyTeamContent.ParseValue(content[1]);
            }

            throw new NotSupportedException(type.ToString());
        }

        public static bool TryParse(string code, out QRCodeContent content)
        {
            try
            {
                content = Parse(code);
                return true;
            }
            catch
            {
                content = null;
                return false;
            }
        }

        protected static readonly char[] Seperator = new char[] { '/' };
    }

    class JoinLobbyTeamContent : QRCodeContent
    {
        public readonly LobbyTeamUid LobbyTeamUid;

        public JoinLobbyTeamContent(LobbyTeamUid lobbyTeamUid)
            : base(QRCodeType.LobbyTeamInvitation)
        {
            LobbyTeamUid = lobbyTeamUid;
        }

        public static JoinLobbyTeamContent ParseValue(string value)
        {
            var lobbyTeamUid = LobbyTeamUid.Parse(value);
            return new JoinLobbyTeamContent(lobbyTeamUid);
        }

        public override string ToString()
        {
            return string.Format("{0}/{1}", Type, LobbyTeamUid);
        }
    }
}
