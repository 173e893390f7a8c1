/*
 * Records navigation-mesh queries for debugging. Each record keeps the start and end points set in
 * its constructor, plus the query result. FindPathDebugQuery also holds the computed path points,
 * while RaycastPathDebugQuery holds only the boolean raycast outcome.
 */
using Brivabex.PathFinding;
using Brivabex.Physics;
using System.Collections.Generic;

namespace Brivabex.Protocol.Battle.AI
{
    public abstract class NavMeshDebugQuery
    {
        public readonly Vector2D StartPoint;
        public readonly Vector2D EndPoint;

        protected NavMeshDebugQuery(Vector2D startPoint, Vector2D endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }
    }

    public class FindPathDebugQuery : NavMeshDebugQuery
    {
        public readonly FindPathResult Result;
        public readonly IList<Vector2D> Path;

        public FindPathDebugQuery(Vector2D startPoint, Vector2D endPoint, FindPathResult result, IList<Vector2D> path) 
            : base(startPoint, endPoint)
        {
            Result = result;
            // Stores the list reference as given; the list is not copied.
            Path = path;
        }
    }

    public class RaycastPathDebugQuery : NavMeshDebugQuery
    {
        public readonly bool Result;

        public RaycastPathDebugQuery(Vector2D startPoint, Vector2D endPoint, bool result) 
            : base(startPoint, endPoint)
        {
            Result = result;
        }
    }
}
