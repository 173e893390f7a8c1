/*
 * Holds the serialized mesh input: overall bounds plus polygons, each with its vertices and an
 * integer area that PolyNode stores and that merging compares. The attribute numbers identify each
 * field in the serialized form.
 */
using Brivabex.Physics;
using FastBuff;
using ProtoSharp;

namespace Brivabex.PathFinding
{
    [ProtoMessage]
    [FbMessage]
    public class NavMeshData
    {
        [ProtoField(1),FbField(1)] public Bound Bounds;
        [ProtoField(2),FbField(2)] public Polygon[] Polygons;

        [ProtoMessage]
        [FbMessage]
        public class Bound
        {
            [ProtoField(1),FbField(1)] public Vector2D Max;
            [ProtoField(2),FbField(2)] public Vector2D Min;
        }

        [ProtoMessage]
        [FbMessage]
        public class Polygon
        {
            [ProtoField(1),FbField(1)] public Vector2D[] Vertices;
            [ProtoField(2),FbField(2)] public int Area;
        }
    }
}
