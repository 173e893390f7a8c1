/*
 * Turns a navigation mesh into nested length-prefixed fields and back. Serialize_Static writes the
 * bounds block first and then one block per polygon. Each block is built by its own fresh writer
 * through SerializeBound or SerializePolygon, and the vectors are handed to Vector2DSerializer.
 * Reading goes the other way: Deserialize_Static checks the buffer range and hands a reader to
 * DeserializeFields_Static, which opens a sub-reader over each nested block through
 * DeserializeBound, DeserializePolygon and DeserializeVector. The wrappers and interface members
 * all route into these two static entry points, so the shared Instance carries no per-call state.
 */
using Brivabex.Physics;

namespace Brivabex.PathFinding
{
    /// <summary>
    /// Serializer of NavMeshData in the layout of the generated ones: Bounds under tag 1 and one
    /// tag 2 per polygon, each a nested message. Bound holds Max (1) and Min (2); Polygon holds one
    /// tag 1 per vertex and Area (2, zigzag). Vectors go through Vector2DSerializer.
    /// </summary>
    public class NavMeshData_Serializer : ProtoSharp.IProtoSerializer<NavMeshData>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// The single shared instance; every member forwards to static methods that create their
        /// own writer or reader on each call.
        /// </summary>
        public static readonly NavMeshData_Serializer Instance = new NavMeshData_Serializer();
        public static readonly System.Guid MetaId_Static = new System.Guid(@"788afc0e-ec29-314b-b7b3-81ce2fc82998");
        public System.Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// Both metadata fields are always null, so inspection through this provider yields no
        /// metadata bytes and no referenced providers.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Bounds is required; a null Polygons writes nothing and a null polygon throws.
        /// </summary>
        public static byte[] Serialize_Static(NavMeshData message)
        {
            if (message == null) throw new System.ArgumentNullException("message");
            var writer = new ProtoSharp.ProtoWriter();
            // The check runs before anything is written, so a mesh without bounds produces no
            // bytes at all; the writer created just above is dropped.
            if (message.Bounds == null) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NavMeshData), 1, "Bounds");
            writer.WriteBytes(1, SerializeBound(message.Bounds));
            if (message.Polygons != null)
            {
                // Polygons go out in array order, one tag 2 each, and reading appends them in wire
                // order, so their order survives a round trip. A null entry aborts the whole call,
                // and any polygons already written are discarded with the writer.
                foreach (var polygon in message.Polygons)
                {
                    if (polygon == null) throw new ProtoSharp.ProtoNullValueException();
                    writer.WriteBytes(2, SerializePolygon(polygon));
                }
            }
            return writer.ToBytesBuffer();
        }

        private static byte[] SerializeBound(NavMeshData.Bound message)
        {
            var writer = new ProtoSharp.ProtoWriter();
            // Max is written before Min under tags 1 and 2; the reader accepts either order
            // because it dispatches by tag.
            writer.WriteBytes(1, Vector2DSerializer.Instance.Serialize(message.Max));
            writer.WriteBytes(2, Vector2DSerializer.Instance.Serialize(message.Min));
            return writer.ToBytesBuffer();
        }

        private static byte[] SerializePolygon(NavMeshData.Polygon message)
        {
            var writer = new ProtoSharp.ProtoWriter();
            // A null Vertices array writes no tag 1 at all, and that reads back as an empty array
            // rather than null.
            if (message.Vertices != null)
            {
                foreach (var vertex in message.Vertices)
                    writer.WriteBytes(1, Vector2DSerializer.Instance.Serialize(vertex));
            }
            // ZigZag maps small negative areas to small codes: 0 becomes 0, -1 becomes 1, 1
            // becomes 2 and -2 becomes 3. The reader must decode with the same encoding to get the
            // sign back.
            writer.WriteInt32(2, message.Area, ProtoSharp.ProtoFieldEncoding.ZigZag);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// An object of another type fails the cast with InvalidCastException; null passes the cast
        /// and then raises ArgumentNullException in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((NavMeshData)message);
        }

        public byte[] Serialize(NavMeshData message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((NavMeshData)message);
        }

        /// <summary>
        /// Polygons starts as a fresh empty array, so a mesh written with no polygons reads back
        /// with none.
        /// </summary>
        public static void DeserializeFields_Static(NavMeshData message, ProtoSharp.ProtoReader reader)
        {
            bool flag_Bounds = false;
            var polygons = new System.Collections.Generic.List<NavMeshData.Polygon>();
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    // A repeated tag 1 overwrites Bounds, so the last one wins; tags other than 1
                    // and 2 fall through the switch and are skipped.
                    case 1: message.Bounds = DeserializeBound(field.ToBytesRef()); flag_Bounds = true; break;
                    case 2: polygons.Add(DeserializePolygon(field.ToBytesRef())); break;
                }
            }
            // Polygons is assigned before the Bounds check, so a caller passing its own message
            // sees the polygons set even when the method then throws.
            message.Polygons = polygons.ToArray();
            if (!flag_Bounds) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NavMeshData), 1, "Bounds");
        }

        private static NavMeshData.Bound DeserializeBound(ProtoSharp.ProtoBufferRef data)
        {
            bool flag_Max = false;
            bool flag_Min = false;
            var message = new NavMeshData.Bound();
            foreach (var field in new ProtoSharp.ProtoReader(data.Buffer, data.Start, data.Length))
            {
                switch (field.Tag)
                {
                    case 1: message.Max = DeserializeVector(field.ToBytesRef()); flag_Max = true; break;
                    case 2: message.Min = DeserializeVector(field.ToBytesRef()); flag_Min = true; break;
                }
            }
            // Max is checked first, so a bound block missing both vectors reports Max.
            if (!flag_Max) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NavMeshData.Bound), 1, "Max");
            if (!flag_Min) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NavMeshData.Bound), 2, "Min");
            return message;
        }

        private static NavMeshData.Polygon DeserializePolygon(ProtoSharp.ProtoBufferRef data)
        {
            bool flag_Area = false;
            var vertices = new System.Collections.Generic.List<Vector2D>();
            var message = new NavMeshData.Polygon();
            foreach (var field in new ProtoSharp.ProtoReader(data.Buffer, data.Start, data.Length))
            {
                switch (field.Tag)
                {
                    // Vertices are collected in wire order; a polygon block holding only tag 2
                    // reads back with an empty Vertices array.
                    case 1: vertices.Add(DeserializeVector(field.ToBytesRef())); break;
                    case 2: message.Area = field.ToInt32(ProtoSharp.ProtoFieldEncoding.ZigZag); flag_Area = true; break;
                }
            }
            message.Vertices = vertices.ToArray();
            if (!flag_Area) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NavMeshData.Polygon), 2, "Area");
            return message;
        }

        private static Vector2D DeserializeVector(ProtoSharp.ProtoBufferRef data)
        {
            return Vector2DSerializer.Instance.Deserialize(data.Buffer, data.Start, data.Length);
        }

        /// <summary>
        /// Empty input is reported as the required Bounds missing, before the range checks.
        /// </summary>
        public static NavMeshData Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NavMeshData), 1, "Bounds");
            // Empty input was already caught above, so these checks only see a non-empty buffer
            // and a nonzero length. With a 10-byte buffer, start 10 throws for start, and start 8
            // with length 3 gives 11 > 10 and throws for length.
            if (start < 0 || start >= buffer.Length) throw new System.ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new System.ArgumentOutOfRangeException("length");
            var message = new NavMeshData();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public NavMeshData Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public NavMeshData Deserialize(byte[] buffer)
        {
            // A null buffer is passed on as empty input, so it surfaces as the missing-Bounds
            // exception rather than ArgumentNullException.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
