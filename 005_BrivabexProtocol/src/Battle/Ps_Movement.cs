/*
 * Binary serializers for the transform messages in Movement.cs. Each Serialize resets its
 * instance's writer and appends Int32 values in a set order. Positions and velocities go through
 * FromPosition one axis at a time, and angles go through FromRotationAngle. The matching
 * Deserialize reads the same values in the same order, converts them back with ToPosition and
 * ToRotationAngle, builds a new message and returns the total bytes consumed. No field tags are
 * written, so the layout is purely positional and both methods of a class must change together.
 * Each class exposes one static Instance whose writer and reader are reused across calls.
 */
namespace Brivabex.Protocol.Battle
{
    using Brivabex.Physics;
    using ProtoSharp;
    using ProtoSharp.Extensions;

    /// <summary>
    /// Layout: position X, position Y, rotation angle, velocity X, velocity Y, as five Int32 values
    /// with no field tags.
    /// </summary>
    internal class Ps_SyncTransformCommandSerializer : ProtoCustomSerializer<SyncTransformCommand>
    {
        /// <summary>
        /// One writer and one reader belong to each serializer instance. They are created with it
        /// and reused by every call instead of being made per message.
        /// </summary>
        private DataWriter m_writer = new DataWriter();
        private DataReader m_reader = new DataReader();

        private DataWriter GetWriter()
        {
            return this.m_writer;
        }

        private DataReader GetReader()
        {
            return this.m_reader;
        }

        public override byte[] Serialize(SyncTransformCommand message)
        {
            DataWriter dataWriter = this.GetWriter();
            // Reset must come first because the writer is reused from the previous call on this
            // instance.
            dataWriter.Reset();

            // FromPosition takes each float by ref, so the message's own fields are passed
            // directly. The X then Y order must match the reads in Deserialize.
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Position.X));
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Position.Y));
            dataWriter.WriteInt32(MessageSerializerUtils.FromRotationAngle(ref message.RotationAngle));
            // Velocity goes through the same FromPosition as position, so both share one
            // conversion, and decoding uses ToPosition for velocity too.
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Velocity.X));
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Velocity.Y));
            return dataWriter.ToBytes();
        }

        public override int Deserialize(out SyncTransformCommand value, byte[] buffer, int start, int length)
        {
            DataReader dataReader = this.GetReader();
            // Running total of the bytes reported by each read. It is returned so the caller can
            // see how much of the buffer this message used.
            int readedBytes = 0;

            int X1;
            // start and length are passed by ref so each ReadInt32 can move them forward. The
            // reads must keep the write order: X, Y, angle, X, Y.
            readedBytes += dataReader.ReadInt32(out X1, buffer, ref start, ref length);
            int Y1;
            readedBytes += dataReader.ReadInt32(out Y1, buffer, ref start, ref length);
            int RotationAngle1;
            readedBytes += dataReader.ReadInt32(out RotationAngle1, buffer, ref start, ref length);
            int X2;
            readedBytes += dataReader.ReadInt32(out X2, buffer, ref start, ref length);
            int Y2;
            readedBytes += dataReader.ReadInt32(out Y2, buffer, ref start, ref length);

            // X1 and Y1 become Position, and X2 and Y2 become Velocity. Swapping the pairs would
            // silently exchange the two vectors.
            value = new SyncTransformCommand()
            {
                Position = MessageSerializerUtils.ToPosition(ref X1, ref Y1),
                RotationAngle = MessageSerializerUtils.ToRotationAngle(ref RotationAngle1),
                Velocity = MessageSerializerUtils.ToPosition(ref X2, ref Y2)
            };
            return readedBytes;
        }

        /// <summary>
        /// Static instance created once for the class; its writer and reader serve every caller
        /// that uses Instance.
        /// </summary>
        public static readonly Ps_SyncTransformCommandSerializer Instance = new Ps_SyncTransformCommandSerializer();
    }

    /// <summary>
    /// Layout: position X, position Y, rotation angle, as three Int32 values with no velocity.
    /// </summary>
    internal class Ps_TransformMovedEventSerializer : ProtoCustomSerializer<TransformMovedEvent>
    {
        private DataWriter m_writer = new DataWriter();
        private DataReader m_reader = new DataReader();

        private DataWriter GetWriter()
        {
            return this.m_writer;
        }

        private DataReader GetReader()
        {
            return this.m_reader;
        }

        public override byte[] Serialize(TransformMovedEvent message)
        {
            DataWriter dataWriter = this.GetWriter();
            dataWriter.Reset();

            // Same order as the reads in Deserialize. These bytes match the teleported event's
            // layout, so only the chosen serializer tells the two messages apart.
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Position.X));
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Position.Y));
            dataWriter.WriteInt32(MessageSerializerUtils.FromRotationAngle(ref message.RotationAngle));
            return dataWriter.ToBytes();
        }

        /// <summary>
        /// Returns the sum of the three ReadInt32 results. For example, if each reports 4 bytes,
        /// the result is 12.
        /// </summary>
        public override int Deserialize(out TransformMovedEvent value, byte[] buffer, int start, int length)
        {
            DataReader dataReader = this.GetReader();
            int readedBytes = 0;

            int X1;
            readedBytes += dataReader.ReadInt32(out X1, buffer, ref start, ref length);
            int Y1;
            readedBytes += dataReader.ReadInt32(out Y1, buffer, ref start, ref length);
            int RotationAngle1;
            readedBytes += dataReader.ReadInt32(out RotationAngle1, buffer, ref start, ref length);

            value = new TransformMovedEvent()
            {
                Position = MessageSerializerUtils.ToPosition(ref X1, ref Y1),
                RotationAngle = MessageSerializerUtils.ToRotationAngle(ref RotationAngle1)
            };
            return readedBytes;
        }
        /// <summary>
        /// Static shared instance, as in the other serializers here.
        /// </summary>
        public static readonly Ps_TransformMovedEventSerializer Instance = new Ps_TransformMovedEventSerializer();
    }

    /// <summary>
    /// Layout matches the sync command: position X, position Y, angle, velocity X, velocity Y. This
    /// holds even though the event's ProtoField numbers are 2, 3 and 4.
    /// </summary>
    internal class Ps_TransformSyncedEventSerializer : ProtoCustomSerializer<TransformSyncedEvent>
    {
        private DataWriter m_writer = new DataWriter();
        private DataReader m_reader = new DataReader();

        private DataWriter GetWriter()
        {
            return this.m_writer;
        }

        private DataReader GetReader()
        {
            return this.m_reader;
        }

        public override byte[] Serialize(TransformSyncedEvent message)
        {
            DataWriter dataWriter = this.GetWriter();
            dataWriter.Reset();

            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Position.X));
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Position.Y));
            dataWriter.WriteInt32(MessageSerializerUtils.FromRotationAngle(ref message.RotationAngle));
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Velocity.X));
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Velocity.Y));
            return dataWriter.ToBytes();
        }

        /// <summary>
        /// Reads in write order. The locals X1 and Y1 hold position, and X2 and Y2 hold velocity.
        /// </summary>
        public override int Deserialize(out TransformSyncedEvent value, byte[] buffer, int start, int length)
        {
            DataReader dataReader = this.GetReader();
            int readedBytes = 0;

            int X1;
            readedBytes += dataReader.ReadInt32(out X1, buffer, ref start, ref length);
            int Y1;
            readedBytes += dataReader.ReadInt32(out Y1, buffer, ref start, ref length);
            int RotationAngle1;
            readedBytes += dataReader.ReadInt32(out RotationAngle1, buffer, ref start, ref length);
            int X2;
            readedBytes += dataReader.ReadInt32(out X2, buffer, ref start, ref length);
            int Y2;
            readedBytes += dataReader.ReadInt32(out Y2, buffer, ref start, ref length);

            value = new TransformSyncedEvent()
            {
                Position = MessageSerializerUtils.ToPosition(ref X1, ref Y1),
                RotationAngle = MessageSerializerUtils.ToRotationAngle(ref RotationAngle1),
                Velocity = MessageSerializerUtils.ToPosition(ref X2, ref Y2)
            };
            return readedBytes;
        }

        /// <summary>
        /// Static shared instance with its own writer and reader.
        /// </summary>
        public static readonly Ps_TransformSyncedEventSerializer Instance = new Ps_TransformSyncedEventSerializer();
    }

    /// <summary>
    /// Same layout and code as the synced event serializer, but a change to one does not carry over
    /// to the other.
    /// </summary>
    internal class Ps_TransformSyncResetEventSerializer : ProtoCustomSerializer<TransformSyncResetEvent>
    {
        private DataWriter m_writer = new DataWriter();
        private DataReader m_reader = new DataReader();

        private DataWriter GetWriter()
        {
            return this.m_writer;
        }

        private DataReader GetReader()
        {
            return this.m_reader;
        }

        public override byte[] Serialize(TransformSyncResetEvent message)
        {
            DataWriter dataWriter = this.GetWriter();
            dataWriter.Reset();

            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Position.X));
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Position.Y));
            dataWriter.WriteInt32(MessageSerializerUtils.FromRotationAngle(ref message.RotationAngle));
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Velocity.X));
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Velocity.Y));
            return dataWriter.ToBytes();
        }

        /// <summary>
        /// Mirrors Serialize: five reads, then position, angle and velocity are rebuilt from them.
        /// </summary>
        public override int Deserialize(out TransformSyncResetEvent value, byte[] buffer, int start, int length)
        {
            DataReader dataReader = this.GetReader();
            int readedBytes = 0;

            int X1;
            readedBytes += dataReader.ReadInt32(out X1, buffer, ref start, ref length);
            int Y1;
            readedBytes += dataReader.ReadInt32(out Y1, buffer, ref start, ref length);
            int RotationAngle1;
            readedBytes += dataReader.ReadInt32(out RotationAngle1, buffer, ref start, ref length);
            int X2;
            readedBytes += dataReader.ReadInt32(out X2, buffer, ref start, ref length);
            int Y2;
            readedBytes += dataReader.ReadInt32(out Y2, buffer, ref start, ref length);

            value = new TransformSyncResetEvent()
            {
                Position = MessageSerializerUtils.ToPosition(ref X1, ref Y1),
                RotationAngle = MessageSerializerUtils.ToRotationAngle(ref RotationAngle1),
                Velocity = MessageSerializerUtils.ToPosition(ref X2, ref Y2)
            };
            return readedBytes;
        }

        public static readonly Ps_TransformSyncResetEventSerializer Instance = new Ps_TransformSyncResetEventSerializer();
    }

    /// <summary>
    /// Smallest layout here: only velocity X and Y, as two Int32 values.
    /// </summary>
    internal class Ps_TransformVelocityChangedEventSerializer : ProtoCustomSerializer<TransformVelocityChangedEvent>
    {
        private DataWriter m_writer = new DataWriter();
        private DataReader m_reader = new DataReader();

        private DataWriter GetWriter()
        {
            return this.m_writer;
        }

        private DataReader GetReader()
        {
            return this.m_reader;
        }

        public override byte[] Serialize(TransformVelocityChangedEvent message)
        {
            DataWriter dataWriter = this.GetWriter();
            dataWriter.Reset();

            // Velocity uses the position conversion, as in every other serializer here that writes
            // velocity.
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Velocity.X));
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Velocity.Y));
            return dataWriter.ToBytes();
        }

        public override int Deserialize(out TransformVelocityChangedEvent value, byte[] buffer, int start, int length)
        {
            DataReader dataReader = this.GetReader();
            int readedBytes = 0;

            int X1;
            readedBytes += dataReader.ReadInt32(out X1, buffer, ref start, ref length);
            int Y1;
            readedBytes += dataReader.ReadInt32(out Y1, buffer, ref start, ref length);

            // Only Velocity is set. With two reads, the return value is the bytes those two
            // reported.
            value = new TransformVelocityChangedEvent()
            {
                Velocity = MessageSerializerUtils.ToPosition(ref X1, ref Y1)
            };
            return readedBytes;
        }

        public static readonly Ps_TransformVelocityChangedEventSerializer Instance = new Ps_TransformVelocityChangedEventSerializer();
    }

    /// <summary>
    /// Layout: position X, position Y, angle, the same three values as the moved event serializer.
    /// </summary>
    internal class Ps_TransformTeleportedEventSerializer : ProtoCustomSerializer<TransformTeleportedEvent>
    {
        private DataWriter m_writer = new DataWriter();
        private DataReader m_reader = new DataReader();

        private DataWriter GetWriter()
        {
            return this.m_writer;
        }

        private DataReader GetReader()
        {
            return this.m_reader;
        }

        public override byte[] Serialize(TransformTeleportedEvent message)
        {
            DataWriter dataWriter = this.GetWriter();
            dataWriter.Reset();

            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Position.X));
            dataWriter.WriteInt32(MessageSerializerUtils.FromPosition(ref message.Position.Y));
            dataWriter.WriteInt32(MessageSerializerUtils.FromRotationAngle(ref message.RotationAngle));
            return dataWriter.ToBytes();
        }

        /// <summary>
        /// Reads back the three values in write order and rebuilds position and angle from them.
        /// </summary>
        public override int Deserialize(out TransformTeleportedEvent value, byte[] buffer, int start, int length)
        {
            DataReader dataReader = this.GetReader();
            int readedBytes = 0;

            int X1;
            readedBytes += dataReader.ReadInt32(out X1, buffer, ref start, ref length);
            int Y1;
            readedBytes += dataReader.ReadInt32(out Y1, buffer, ref start, ref length);
            int RotationAngle1;
            readedBytes += dataReader.ReadInt32(out RotationAngle1, buffer, ref start, ref length);

            value = new TransformTeleportedEvent()
            {
                Position = MessageSerializerUtils.ToPosition(ref X1, ref Y1),
                RotationAngle = MessageSerializerUtils.ToRotationAngle(ref RotationAngle1)
            };
            return readedBytes;
        }

        /// <summary>
        /// Static shared instance whose writer and reader are reused by every call.
        /// </summary>
        public static readonly Ps_TransformTeleportedEventSerializer Instance = new Ps_TransformTeleportedEventSerializer();
    }
}
