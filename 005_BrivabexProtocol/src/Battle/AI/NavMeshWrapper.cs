/*
 * Wraps a NavMesh built from NavMeshData and passes itself as the mesh's context, so the mesh can
 * ask it for link costs. Path and raycast queries go straight to the mesh. While SaveDebugQueries
 * is on, each query is also recorded with its inputs and result. FetchDebugQueries hands the
 * recorded batch to the caller and starts a fresh list.
 */
using System.Collections.Generic;
using Brivabex.Physics;
using Brivabex.PathFinding;

namespace Brivabex.Protocol.Battle.AI
{
    public class NavMeshWrapper : INavMesh, NavMesh.IContext
    {
        private NavMesh m_navMesh;
        private List<NavMeshDebugQuery> m_debugQueries;

        public NavMeshWrapper(NavMeshData data)
        {
            m_navMesh = new NavMesh(data, this);
        }

        public FindPathResult FindPath(Vector2D startPoint, Vector2D endPoint, out IList<Vector2D> path, NavMeshQuery.IPathFilter filter = null)
        {
            var result = m_navMesh.FindPath(startPoint, endPoint, out path, filter, 1000);
            // A null list means recording is off, so nothing is stored.
            if (m_debugQueries != null)
                m_debugQueries.Add(new FindPathDebugQuery(startPoint, endPoint, result, path));
            return result;
        }

        public bool Raycast(Vector2D startPoint, Vector2D endPoint, NavMeshQuery.IPathFilter filter = null)
        {
            var result = m_navMesh.Raycast(startPoint, endPoint, filter);
            if (m_debugQueries != null)
                m_debugQueries.Add(new RaycastPathDebugQuery(startPoint, endPoint, result));
            return result;
        }

        public Vector2D FindNearestPoint(Vector2D point)
        {
            return m_navMesh.FindNearestPoint(point);
        }

        /// <summary>
        /// Returns -1 to refuse a link when either polygon is unwalkable, or when a one-way passage
        /// on either side does not match the crossing direction.
        /// </summary>
        float NavMesh.IContext.CalculateLinkCost(Edge link, PolyNode from, PolyNode to)
        {
            NavMeshArea fromArea = (NavMeshArea)from.Area;
            NavMeshArea toArea = (NavMeshArea)to.Area;

            // Is enter unwalkable polygon?
            if (fromArea == NavMeshArea.Unwalkable || toArea == NavMeshArea.Unwalkable)
                return -1;

            // A perpendicular of the shared edge, used as the direction of the crossing.
            var enterVector = Vector2D.Cross(link.Point1 - link.Point2, 1);

            // Is enter one-way passage with wrong direction?
            var oneWayPassageVector = fromArea.GetOneWayPassageDirection();
            // A dot product of zero or less means the crossing runs sideways to or against the
            // passage. For example, a crossing of (0,-1) into an Up passage gives -1.
            if (oneWayPassageVector != null && Vector2D.Dot(enterVector, oneWayPassageVector.Value) <= 0)
                return -1;

            // Is going to enter one-way passage with wrong direction?
            var nextOneWayPassageVector = toArea.GetOneWayPassageDirection();
            if (nextOneWayPassageVector != null && Vector2D.Dot(enterVector, nextOneWayPassageVector.Value) <= 0)
                return -1;

            // An allowed link costs the straight distance between the two polygons' core points.
            return CalculateWalkableLinkCost(from, to);
        }

        /// <summary>
        /// Returns null when recording is off. Otherwise each query is returned only once, because
        /// the list is swapped for an empty one.
        /// </summary>
        public IEnumerable<NavMeshDebugQuery> FetchDebugQueries()
        {
            if (m_debugQueries == null)
                return null;
            var ret = m_debugQueries;
            m_debugQueries = new List<NavMeshDebugQuery>();
            return ret;
        }

        private static float CalculateWalkableLinkCost(PolyNode node1, PolyNode node2)
        {
            return Vector2D.Distance(node1.CorePoint, node2.CorePoint);
        }



        void NavMesh.IContext.LogDebug(string msg, params object[] args)
        {

        }

        public bool SaveDebugQueries
        {
            get
            {
                return m_debugQueries != null;
            }
            // Turning recording on keeps any unfetched queries; turning it off throws them away.
            set
            {
                if (value)
                {
                    if (m_debugQueries == null)
                        m_debugQueries = new List<NavMeshDebugQuery>();
                }
                else
                    m_debugQueries = null;
            }
        }


        public NavMesh NavMesh { get { return m_navMesh; } }
    }
}
