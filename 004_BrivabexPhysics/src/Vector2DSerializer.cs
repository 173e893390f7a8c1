using ProtoSharp;
using ProtoSharp.Extensions;
namespace Brivabex.Physics
{
    /// <summary>
    /// Writes a Vector2D as a message of two floats, X under tag 1 and Y under tag 2. A missing
    /// field reads as 0.
    /// </summary>
    public sealed class Vector2DSerializer : ProtoCustomSerializer<Vector2D>
    {
        public static readonly Vector2DSerializer Instance = new Vector2DSerializer();

        public override byte[] Serialize(Vector2D value)
        {
            var writer = new ProtoWriter();
            writer.WriteFloat(1, value.X);
            writer.WriteFloat(2, value.Y);
            return writer.ToBytesBuffer();
        }
        public override int Deserialize(out Vector2D value, byte[] buffer, int start, int length)
        {
            value = Vector2D.Zero;
            foreach (ProtoFieldReader field in new ProtoReader(buffer, start, length))
            {
                switch (field.Tag)
                {
                    case 1: value.X = field.ToFloat(); break;
                    case 2: value.Y = field.ToFloat(); break;
                }
            }
            return length;
        }
    }
}
