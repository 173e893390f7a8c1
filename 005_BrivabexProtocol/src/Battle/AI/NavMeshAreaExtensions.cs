/*
 * Marks four navigation mesh areas as one-way passages and maps each of them to a unit vector for
 * its allowed direction of travel. CalculateLinkCost checks links against these vectors.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal static class NavMeshAreaExtensions
    {
        public static bool IsOneWayPassage(this NavMeshArea area)
        {
            switch (area)
            {
                case NavMeshArea.OneWayPassageUp:
                case NavMeshArea.OneWayPassageDown:
                case NavMeshArea.OneWayPassageLeft:
                case NavMeshArea.OneWayPassageRight:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Every other area returns null, which CalculateLinkCost treats as having no direction
        /// rule.
        /// </summary>
        public static Vector2D? GetOneWayPassageDirection(this NavMeshArea area)
        {
            switch (area)
            {
                case NavMeshArea.OneWayPassageUp:
                    return new Vector2D(0, 1);
                case NavMeshArea.OneWayPassageDown:
                    return new Vector2D(0, -1);
                case NavMeshArea.OneWayPassageLeft:
                    return new Vector2D(-1, 0);
                case NavMeshArea.OneWayPassageRight:
                    return new Vector2D(1, 0);
            }
            return null;
        }
    }
}
