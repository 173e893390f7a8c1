/*
 * Turns battle simulation data into Unity positions and answers visibility and role queries. Every
 * GetDynamicStuffPosition overload ends in the SceneTemplate version. It takes a base depth for
 * the y coordinate from MapStuffDepth and shifts it by a per-layer offset constant, so that
 * visuals at the same spot sort in a fixed order. Other helpers parse an address:port string, read
 * a pawn's rendered position, decide whether a character is visible to the local side, and test a
 * player's default role.
 */
using System;
using Brivabex.Physics;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using UnityEngine;
using Transform = Brivabex.Protocol.Battle.Transform;
using Character = Brivabex.Protocol.Battle.Character;

namespace Brivabex.Battle
{
    internal static class SimulatorExtensions
    {
        /// <summary>
        /// Offsets must lie within -MaxOffset..MaxOffset, and each named constant gives one kind of
        /// visual its own slot in that range.
        /// </summary>
        public const int MaxOffset = 10;
        public const int OneWayPassageOffset = 6;
        public const int UnderFootprintOffset = 5;
        public const int FootprintOffset = 4;
        public const int AboveFootprintOffset = 3;
        public const int ShadowOffset = 2;
        public const int AureoleOffset = 1;
        public const int TunnelAureoleOffset = -1;
        public const int BuffIconOffset = -2;
        public const int EffectOffset = -3;
        public const int AimingArrowOffset = -4;
        public static Vector3 GetDynamicStuffPosition(this Transform t)
        {
            return t.GetDynamicStuffPosition(t.GetPredictivePosition());
        }
        public static Vector3 GetDynamicStuffPosition(this BattleComponent c, Vector2D position, int offset = 0)
        {
            return c.GetDynamicStuffPosition(position.AsUnity(), offset);
        }
        public static Vector3 GetDynamicStuffPosition(this BattleComponent c, Vector2 position, int offset = 0)
        {
            return c.Scene.Template.GetDynamicStuffPosition(position, offset);
        }
        public static Vector3 GetDynamicStuffPosition(this SceneTemplate s, Vector2D position, int offset = 0)
        {
            return s.GetDynamicStuffPosition(position.AsUnity(), offset);
        }
        public static Vector3 GetDynamicStuffPosition(this SceneTemplate s, Vector2 position, int offset = 0)
        {
            // The range is symmetric.
            if (offset > MaxOffset || offset < -MaxOffset)
            {
                throw new ArgumentOutOfRangeException("order");
            }
            // The offset adds a fraction of Height*UnitSize*DepthInterval: offset 10 adds 10/11 of
            // it and -10 subtracts 10/11, so any allowed offset moves z by less than that product.
            float z = MapStuffDepth.GetZ(position.y, s.UnitSize, s.Height, s.DynamicStuffsLayerIndex, s.DepthInterval) + s.Height * s.UnitSize * s.DepthInterval * offset / (MaxOffset + 1f);
            return new Vector3(position.x, position.y, z);
        }
        public static System.Net.IPEndPoint ParseIPEndPoint(this string endPointString)
        {
            string[] ep = endPointString.Split(':');
            if (ep.Length != 2) throw new FormatException(endPointString);
            System.Net.IPAddress ip = System.Net.IPAddress.Parse(ep[0]);
            int port = int.Parse(ep[1]);
            return new System.Net.IPEndPoint(ip, port);
        }
        public static Vector2 GetPawnPosition(this Transform t)
        {
            var pawn = t.Context as TransformPawn;
            if (pawn != null)
            {
                // When a pawn is attached, its rendered transform position is used with the
                // Vector3 z dropped; otherwise the simulation's predicted position is used.
                return pawn.transform.position;
            }
            return t.GetPredictivePosition().AsUnity();
        }
        public static bool IsVisible(this Character character, Player localPlayer, Character localCharacter)
        {
            // The local character is always visible, and so is every character once the game is
            // over. Otherwise visibility is checked against the local character first, then
            // against the local player's team, and it defaults to true when neither exists.
            if (character == localCharacter || character.GameManager.ProcessController.IsGameOver)
            {
                return true;
            }
            if (localCharacter != null)
            {
                return character.Role.CanBeSeen(localCharacter);
            }
            if (localPlayer != null)
            {
                return character.Role.CanBeSeen(localPlayer.Team);
            }
            return true;
        }
        public static bool IsCat(this Player player)
        {
            var t = DataConfig.Characters.FindElement(player.DefaultCharacterTemplateId);
            return t.Role == CharacterRole.Cat;
        }
    }
}
