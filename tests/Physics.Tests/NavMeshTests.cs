/*
 * Tests a navigation mesh built from square polygons. The tests cover path finding around a hole,
 * path finding to a square with no connection, raycasts against the mesh boundary, and snapping an
 * outside point onto the mesh. Every test builds the same mesh through CreateMesh. That helper
 * serializes the polygon data and deserializes it again before constructing NavMesh, together with
 * a Context that prices each link by straight-line distance.
 */
using System.Collections.Generic;
using System.Linq;
using Brivabex.PathFinding;
using Brivabex.Physics;
using Xunit;

public class NavMeshTests
{
    class Context : NavMesh.IContext
    {
        /// <summary>
        /// Link cost is the distance between the two nodes' core points, so the search prefers the
        /// shortest centre-to-centre route; the edge argument is ignored.
        /// </summary>
        public float CalculateLinkCost(Edge edge, PolyNode node1, PolyNode node2) => Vector2D.Distance(node1.CorePoint, node2.CorePoint);
        public void LogDebug(string msg, params object[] args) { }
    }

    static NavMeshData.Polygon Square(float x, float y, float size) => new NavMeshData.Polygon
    {
        Vertices = new[] { new Vector2D(x, y), new Vector2D(x + size, y), new Vector2D(x + size, y + size), new Vector2D(x, y + size) },
    };

    /// <summary>
    /// A 3 x 3 grid of 10-unit squares from (0,0) to (30,30) without its middle square, plus an
    /// island square at (40,0). The data goes through its serializer as a scene's would.
    /// </summary>
    static NavMesh CreateMesh()
    {
        var polygons = new List<NavMeshData.Polygon>();
        // i picks the column and j the row; skipping i == 1 && j == 1 leaves out the square
        // (10,10)-(20,20), so eight squares ring a hole.
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 3; j++)
                if (i != 1 || j != 1) polygons.Add(Square(i * 10, j * 10, 10));
        // The grid ends at x = 30, so this square at x 40–50 shares no edge with it and no link
        // reaches it.
        polygons.Add(Square(40, 0, 10));
        var data = new NavMeshData
        {
            Bounds = new NavMeshData.Bound { Min = Vector2D.Zero, Max = new Vector2D(50, 30) },
            Polygons = polygons.ToArray(),
        };
        var bytes = NavMeshData_Serializer.Serialize_Static(data);
        return new NavMesh(NavMeshData_Serializer.Deserialize_Static(bytes, 0, bytes.Length), new Context());
    }

    [Fact]
    public void FindPathGoesAroundTheHoleAndFailsForTheIsland()
    {
        var mesh = CreateMesh();
        var start = new Vector2D(5, 15);
        var goal = new Vector2D(25, 15);

        // Start lies in the left-middle square and goal in the right-middle one; the straight line
        // between them crosses the hole.
        Assert.Equal(FindPathResult.Success, mesh.FindPath(start, goal, out var path));
        Assert.Equal(start, path.First());
        Assert.Equal(goal, path.Last());
        // More than two points means the path bends at least once to get round the hole.
        Assert.True(path.Count > 2);
        for (int i = 1; i < path.Count; i++)
        {
            // Samples each segment in steps of 0.05 and rejects any sample strictly inside the
            // hole; the 0.01 margin lets the path run along the hole's edges.
            for (float t = 0; t <= 1; t += 0.05f)
            {
                var p = path[i - 1] + (path[i] - path[i - 1]) * t;
                Assert.False(p.X > 10.01f && p.X < 19.99f && p.Y > 10.01f && p.Y < 19.99f, $"{p} lies in the hole");
            }
        }

        // Any result other than Success is accepted for the unreachable island.
        Assert.NotEqual(FindPathResult.Success, mesh.FindPath(start, new Vector2D(45, 5), out _));
    }

    [Fact]
    public void RaycastIsBlockedOnlyByAWall()
    {
        var mesh = CreateMesh();
        // Raycast returns true when the ray is blocked; both points lie in the square
        // (0,0)-(10,10).
        Assert.False(mesh.Raycast(new Vector2D(1, 1), new Vector2D(9, 8)));
        Assert.False(mesh.Raycast(new Vector2D(5, 5), new Vector2D(25, 5)));
        // At y = 15 the ray from x 5 to 25 crosses the hole, so it hits a wall.
        Assert.True(mesh.Raycast(new Vector2D(5, 15), new Vector2D(25, 15)));
    }

    [Fact]
    public void FindNearestPointBringsAnOutsidePointOntoTheMesh()
    {
        var mesh = CreateMesh();
        // (-5,15) lies left of the mesh; the nearest mesh point is (0,15) on the left edge of
        // square (0,10).
        var p = mesh.FindNearestPoint(new Vector2D(-5, 15));
        Assert.Equal(0f, p.X, 4);
        Assert.Equal(15f, p.Y, 4);
        Assert.True(mesh.IsInnerPoint(p));
        // A point already on the mesh comes back unchanged.
        Assert.Equal(new Vector2D(3, 4), mesh.FindNearestPoint(new Vector2D(3, 4)));
    }
}
