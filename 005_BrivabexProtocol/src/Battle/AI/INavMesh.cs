/*
 * Navigation-mesh query contract. FindPath returns a FindPathResult and outputs the path points,
 * Raycast tests a segment, both accept an optional filter that defaults to null, and debug queries
 * can be recorded and fetched.
 */
using System.Collections.Generic;

using Brivabex.Physics;
using Brivabex.PathFinding;

namespace Brivabex.Protocol.Battle.AI {
/// <summary>
/// NavMesh寻路
/// </summary>
public interface INavMesh
{
    FindPathResult FindPath(Vector2D startPoint, Vector2D endPoint, out IList<Vector2D> path, NavMeshQuery.IPathFilter filter = null);

    bool Raycast(Vector2D startPos, Vector2D endPos, NavMeshQuery.IPathFilter filter = null);

    /// <summary>
    /// 要找最近点的坐标
    /// </summary>
    Vector2D FindNearestPoint(Vector2D point);

    bool SaveDebugQueries { get; set; }

    IEnumerable<NavMeshDebugQuery> FetchDebugQueries();
}
}
