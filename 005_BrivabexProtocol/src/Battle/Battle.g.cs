namespace Brivabex.Protocol.Battle {
    using System;
    using ProtoSharp.Extensions;
    
    
    #line hidden
    public class FlashTemplate_Serializer : ProtoSharp.IProtoSerializer<FlashTemplate>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider {
        
        public System.Guid MetaId {
            get {
                return MetaId_Static;
            }
        }
        
        public byte[] MetaData {
            get {
                return MetaData_Static;
            }
        }
        
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders {
            get {
                return ReferenceMetaProviders_Static;
            }
        }
        
        public static readonly FlashTemplate_Serializer Instance = new FlashTemplate_Serializer();
        
        public static readonly System.Guid MetaId_Static = new System.Guid("84c52511-2172-34b6-a30c-5b356408085d");
        
        public static readonly byte[] MetaData_Static = null;
        
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        
        public static byte[] Serialize_Static(FlashTemplate message) {
            if ((message == null)) {
                throw new System.ArgumentNullException("message");
            }
            ProtoSharp.ProtoWriter writer = new ProtoSharp.ProtoWriter();
            writer.WriteBytes(127, SkillTemplate_Serializer.Serialize_Static(message));
            writer.WriteUInt32(1, message.PrepareDuration, ProtoSharp.ProtoFieldEncoding.VarInt);
            writer.WriteUInt32(2, message.FlashDuration, ProtoSharp.ProtoFieldEncoding.VarInt);
            writer.WriteFloat(3, message.Distance);
            writer.WriteFloat(4, message.MinDistance);
            writer.WriteUInt32(5, message.MaxRefractionCount, ProtoSharp.ProtoFieldEncoding.VarInt);
            writer.WriteUInt32(6, message.MaxRaycastRetries, ProtoSharp.ProtoFieldEncoding.VarInt);
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static(((FlashTemplate)(message)));
        }
        
        public byte[] Serialize(FlashTemplate message) {
            return Serialize_Static(message);
        }
        
        byte[] ProtoSharp.IProtoSerializer.Serialize(object message) {
            return Serialize_Static(((FlashTemplate)(message)));
        }
        
        public static void DeserializeFields_Static(FlashTemplate message, ProtoSharp.ProtoReader reader) {
            bool prepareDurationAssigned = false;
            bool flashDurationAssigned = false;
            bool distanceAssigned = false;
            bool minDistanceAssigned = false;
            bool maxRefractionCountAssigned = false;
            bool maxRaycastRetriesAssigned = false;
            foreach (ProtoSharp.ProtoFieldReader field in reader) {
                switch (field.Tag) {
                    case 1:
                        message.PrepareDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.VarInt);
                        prepareDurationAssigned = true;
                        break;
                    case 2:
                        message.FlashDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.VarInt);
                        flashDurationAssigned = true;
                        break;
                    case 3:
                        message.Distance = field.ToFloat();
                        distanceAssigned = true;
                        break;
                    case 4:
                        message.MinDistance = field.ToFloat();
                        minDistanceAssigned = true;
                        break;
                    case 5:
                        message.MaxRefractionCount = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.VarInt);
                        maxRefractionCountAssigned = true;
                        break;
                    case 6:
                        message.MaxRaycastRetries = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.VarInt);
                        maxRaycastRetriesAssigned = true;
                        break;
                    case 127:
                        ProtoSharp.ProtoBufferRef skillTemplateRef = field.ToBytesRef();
                        if ((skillTemplateRef.Length > 0)) {
                            ProtoSharp.ProtoReader skillTemplateReader = new ProtoSharp.ProtoReader(skillTemplateRef.Buffer, skillTemplateRef.Start, skillTemplateRef.Length);
                            SkillTemplate_Serializer.DeserializeFields_Static(message, skillTemplateReader);
                        }
                        break;
                }
            }
            if ((prepareDurationAssigned == false)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FlashTemplate), 1, "PrepareDuration");
            }
            if ((flashDurationAssigned == false)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FlashTemplate), 2, "FlashDuration");
            }
            if ((distanceAssigned == false)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FlashTemplate), 3, "Distance");
            }
            if ((minDistanceAssigned == false)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FlashTemplate), 4, "MinDistance");
            }
            if ((maxRefractionCountAssigned == false)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FlashTemplate), 5, "MaxRefractionCount");
            }
            if ((maxRaycastRetriesAssigned == false)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FlashTemplate), 6, "MaxRaycastRetries");
            }
            return;
        }
        
        public static FlashTemplate Deserialize_Static(byte[] buffer, int start, int length) {
            if (((buffer == null) 
                        || ((buffer.Length == 0) 
                        || (length == 0)))) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FlashTemplate), 1, "PrepareDuration");
            }
            if (((start < 0) 
                        || (start >= buffer.Length))) {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if (((length < 0) 
                        || ((start + length) > buffer.Length))) {
                throw new System.ArgumentOutOfRangeException("length");
            }
            FlashTemplate result = new FlashTemplate();
            ProtoSharp.ProtoReader reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        
        public FlashTemplate Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        
        public FlashTemplate Deserialize(byte[] buffer) {
            if ((buffer == null)) {
                return Deserialize_Static(null, 0, 0);
            }
            else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
        
        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        
        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer) {
            if ((buffer == null)) {
                return Deserialize_Static(null, 0, 0);
            }
            else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
    
    #line hidden
    public class FlashStartedEvent_Serializer : ProtoSharp.IProtoSerializer<FlashStartedEvent>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider {
        
        public System.Guid MetaId {
            get {
                return MetaId_Static;
            }
        }
        
        public byte[] MetaData {
            get {
                return MetaData_Static;
            }
        }
        
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders {
            get {
                return ReferenceMetaProviders_Static;
            }
        }
        
        public static readonly FlashStartedEvent_Serializer Instance = new FlashStartedEvent_Serializer();
        
        public static readonly System.Guid MetaId_Static = new System.Guid("2bfed763-75fc-3eee-a452-b06db1c51996");
        
        public static readonly byte[] MetaData_Static = null;
        
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        
        public static byte[] Serialize_Static(FlashStartedEvent message) {
            if ((message == null)) {
                throw new System.ArgumentNullException("message");
            }
            ProtoSharp.ProtoWriter writer = new ProtoSharp.ProtoWriter();
            writer.WriteBytes(127, SkillReleasingStartedEvent_Serializer.Serialize_Static(message));
            ProtoSharp.Extensions.ProtoCustomSerializer<Brivabex.Physics.Vector2D> Path_Serializer = Brivabex.Physics.Vector2DSerializer.Instance;
            if ((message.Path != null)) {
                foreach (Brivabex.Physics.Vector2D field in message.Path) {
                    writer.WriteBytes(1, Path_Serializer.Serialize(field));
                }
            }
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static(((FlashStartedEvent)(message)));
        }
        
        public byte[] Serialize(FlashStartedEvent message) {
            return Serialize_Static(message);
        }
        
        byte[] ProtoSharp.IProtoSerializer.Serialize(object message) {
            return Serialize_Static(((FlashStartedEvent)(message)));
        }
        
        public static void DeserializeFields_Static(FlashStartedEvent message, ProtoSharp.ProtoReader reader) {
            message.Path = new System.Collections.Generic.List<Brivabex.Physics.Vector2D>();
            System.Collections.Generic.ICollection<Brivabex.Physics.Vector2D> Path_List = message.Path;
            ProtoSharp.Extensions.ProtoCustomSerializer<Brivabex.Physics.Vector2D> Path_Serializer = Brivabex.Physics.Vector2DSerializer.Instance;
            foreach (ProtoSharp.ProtoFieldReader field in reader) {
                switch (field.Tag) {
                    case 1:
                        ProtoSharp.ProtoBufferRef Path_Ref = field.ToBytesRef();
                        Path_List.Add(Path_Serializer.Deserialize(Path_Ref.Buffer, Path_Ref.Start, Path_Ref.Length));
                        break;
                    case 127:
                        ProtoSharp.ProtoBufferRef skillReleasingStartedEventRef = field.ToBytesRef();
                        if ((skillReleasingStartedEventRef.Length > 0)) {
                            ProtoSharp.ProtoReader skillReleasingStartedEventReader = new ProtoSharp.ProtoReader(skillReleasingStartedEventRef.Buffer, skillReleasingStartedEventRef.Start, skillReleasingStartedEventRef.Length);
                            SkillReleasingStartedEvent_Serializer.DeserializeFields_Static(message, skillReleasingStartedEventReader);
                        }
                        break;
                }
            }
        }
        
        public static FlashStartedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            if (((buffer == null) 
                        || ((buffer.Length == 0) 
                        || (length == 0)))) {
                return new FlashStartedEvent();
            }
            if (((start < 0) 
                        || (start >= buffer.Length))) {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if (((length < 0) 
                        || ((start + length) > buffer.Length))) {
                throw new System.ArgumentOutOfRangeException("length");
            }
            FlashStartedEvent result = new FlashStartedEvent();
            ProtoSharp.ProtoReader reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        
        public FlashStartedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        
        public FlashStartedEvent Deserialize(byte[] buffer) {
            if ((buffer == null)) {
                return Deserialize_Static(null, 0, 0);
            }
            else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
        
        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        
        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer) {
            if ((buffer == null)) {
                return Deserialize_Static(null, 0, 0);
            }
            else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
    
    #line hidden
    public class LoadItemTemplate_Serializer : ProtoSharp.IProtoSerializer<LoadItemTemplate>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider {
        
        public System.Guid MetaId {
            get {
                return MetaId_Static;
            }
        }
        
        public byte[] MetaData {
            get {
                return MetaData_Static;
            }
        }
        
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders {
            get {
                return ReferenceMetaProviders_Static;
            }
        }
        
        public static readonly LoadItemTemplate_Serializer Instance = new LoadItemTemplate_Serializer();
        
        public static readonly System.Guid MetaId_Static = new System.Guid("71f8aee2-7858-3f14-aa0f-abd7177a99d6");
        
        public static readonly byte[] MetaData_Static = null;
        
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        
        public static byte[] Serialize_Static(LoadItemTemplate message) {
            if ((message == null)) {
                throw new System.ArgumentNullException("message");
            }
            ProtoSharp.ProtoWriter writer = new ProtoSharp.ProtoWriter();
            writer.WriteBytes(127, SkillTemplate_Serializer.Serialize_Static(message));
            writer.WriteUInt32(1, message.PrepareDuration, ProtoSharp.ProtoFieldEncoding.VarInt);
            writer.WriteUInt32(2, message.ReleaseDuration, ProtoSharp.ProtoFieldEncoding.VarInt);
            if ((message.Items != null)) {
                foreach (LoadItemTemplate.Item field in message.Items) {
                    if ((field == null)) {
                        throw new ProtoSharp.ProtoNullValueException();
                    }
                    writer.WriteBytes(3, LoadItemTemplate_Item_Serializer.Serialize_Static(field));
                }
            }
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static(((LoadItemTemplate)(message)));
        }
        
        public byte[] Serialize(LoadItemTemplate message) {
            return Serialize_Static(message);
        }
        
        byte[] ProtoSharp.IProtoSerializer.Serialize(object message) {
            return Serialize_Static(((LoadItemTemplate)(message)));
        }
        
        public static void DeserializeFields_Static(LoadItemTemplate message, ProtoSharp.ProtoReader reader) {
            bool prepareDurationAssigned = false;
            bool releaseDurationAssigned = false;
            System.Collections.Generic.ICollection<LoadItemTemplate.Item> Items_List = new System.Collections.Generic.List<LoadItemTemplate.Item>();
            foreach (ProtoSharp.ProtoFieldReader field in reader) {
                switch (field.Tag) {
                    case 1:
                        message.PrepareDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.VarInt);
                        prepareDurationAssigned = true;
                        break;
                    case 2:
                        message.ReleaseDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.VarInt);
                        releaseDurationAssigned = true;
                        break;
                    case 3:
                        ProtoSharp.ProtoBufferRef Items_Ref = field.ToBytesRef();
                        Items_List.Add(LoadItemTemplate_Item_Serializer.Deserialize_Static(Items_Ref.Buffer, Items_Ref.Start, Items_Ref.Length));
                        break;
                    case 127:
                        ProtoSharp.ProtoBufferRef skillTemplateRef = field.ToBytesRef();
                        if ((skillTemplateRef.Length > 0)) {
                            ProtoSharp.ProtoReader skillTemplateReader = new ProtoSharp.ProtoReader(skillTemplateRef.Buffer, skillTemplateRef.Start, skillTemplateRef.Length);
                            SkillTemplate_Serializer.DeserializeFields_Static(message, skillTemplateReader);
                        }
                        break;
                }
            }
            if ((prepareDurationAssigned == false)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LoadItemTemplate), 1, "PrepareDuration");
            }
            if ((releaseDurationAssigned == false)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LoadItemTemplate), 2, "ReleaseDuration");
            }
            message.Items = System.Linq.Enumerable.ToArray(Items_List);
        }
        
        public static LoadItemTemplate Deserialize_Static(byte[] buffer, int start, int length) {
            if (((buffer == null) 
                        || ((buffer.Length == 0) 
                        || (length == 0)))) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LoadItemTemplate), 1, "PrepareDuration");
            }
            if (((start < 0) 
                        || (start >= buffer.Length))) {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if (((length < 0) 
                        || ((start + length) > buffer.Length))) {
                throw new System.ArgumentOutOfRangeException("length");
            }
            LoadItemTemplate result = new LoadItemTemplate();
            ProtoSharp.ProtoReader reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        
        public LoadItemTemplate Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        
        public LoadItemTemplate Deserialize(byte[] buffer) {
            if ((buffer == null)) {
                return Deserialize_Static(null, 0, 0);
            }
            else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
        
        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        
        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer) {
            if ((buffer == null)) {
                return Deserialize_Static(null, 0, 0);
            }
            else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
    
    #line hidden
    public class MimicryTemplate_Serializer : ProtoSharp.IProtoSerializer<MimicryTemplate>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider {
        
        public System.Guid MetaId {
            get {
                return MetaId_Static;
            }
        }
        
        public byte[] MetaData {
            get {
                return MetaData_Static;
            }
        }
        
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders {
            get {
                return ReferenceMetaProviders_Static;
            }
        }
        
        public static readonly MimicryTemplate_Serializer Instance = new MimicryTemplate_Serializer();
        
        public static readonly System.Guid MetaId_Static = new System.Guid("f186fdb2-3377-33c2-a4fb-248d0f051f26");
        
        public static readonly byte[] MetaData_Static = null;
        
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        
        public static byte[] Serialize_Static(MimicryTemplate message) {
            if ((message == null)) {
                throw new System.ArgumentNullException("message");
            }
            ProtoSharp.ProtoWriter writer = new ProtoSharp.ProtoWriter();
            writer.WriteBytes(127, SkillTemplate_Serializer.Serialize_Static(message));
            writer.WriteUInt32(1, message.PrepareDuration, ProtoSharp.ProtoFieldEncoding.VarInt);
            if ((message.InvincileBuffTemplateId == null)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(MimicryTemplate), 2, "InvincileBuffTemplateId");
            }
            writer.WriteString(2, message.InvincileBuffTemplateId, ProtoSharp.ProtoFieldEncoding.String);
            writer.WriteUInt32(3, message.InvincibleBuffDuration, ProtoSharp.ProtoFieldEncoding.VarInt);
            writer.WriteUInt32(4, message.MimicExistenceDuration, ProtoSharp.ProtoFieldEncoding.VarInt);
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static(((MimicryTemplate)(message)));
        }
        
        public byte[] Serialize(MimicryTemplate message) {
            return Serialize_Static(message);
        }
        
        byte[] ProtoSharp.IProtoSerializer.Serialize(object message) {
            return Serialize_Static(((MimicryTemplate)(message)));
        }
        
        public static void DeserializeFields_Static(MimicryTemplate message, ProtoSharp.ProtoReader reader) {
            bool prepareDurationAssigned = false;
            bool invincileBuffTemplateIdAssigned = false;
            bool invincibleBuffDurationAssigned = false;
            bool mimicExistenceDurationAssigned = false;
            foreach (ProtoSharp.ProtoFieldReader field in reader) {
                switch (field.Tag) {
                    case 1:
                        message.PrepareDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.VarInt);
                        prepareDurationAssigned = true;
                        break;
                    case 2:
                        message.InvincileBuffTemplateId = field.ToString(ProtoSharp.ProtoFieldEncoding.String);
                        invincileBuffTemplateIdAssigned = true;
                        break;
                    case 3:
                        message.InvincibleBuffDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.VarInt);
                        invincibleBuffDurationAssigned = true;
                        break;
                    case 4:
                        message.MimicExistenceDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.VarInt);
                        mimicExistenceDurationAssigned = true;
                        break;
                    case 127:
                        ProtoSharp.ProtoBufferRef skillTemplateRef = field.ToBytesRef();
                        if ((skillTemplateRef.Length > 0)) {
                            ProtoSharp.ProtoReader skillTemplateReader = new ProtoSharp.ProtoReader(skillTemplateRef.Buffer, skillTemplateRef.Start, skillTemplateRef.Length);
                            SkillTemplate_Serializer.DeserializeFields_Static(message, skillTemplateReader);
                        }
                        break;
                }
            }
            if ((prepareDurationAssigned == false)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(MimicryTemplate), 1, "PrepareDuration");
            }
            if ((invincileBuffTemplateIdAssigned == false)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(MimicryTemplate), 2, "InvincileBuffTemplateId");
            }
            if ((invincibleBuffDurationAssigned == false)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(MimicryTemplate), 3, "InvincibleBuffDuration");
            }
            if ((mimicExistenceDurationAssigned == false)) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(MimicryTemplate), 4, "MimicExistenceDuration");
            }
        }
        
        public static MimicryTemplate Deserialize_Static(byte[] buffer, int start, int length) {
            if (((buffer == null) 
                        || ((buffer.Length == 0) 
                        || (length == 0)))) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(MimicryTemplate), 1, "PrepareDuration");
            }
            if (((start < 0) 
                        || (start >= buffer.Length))) {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if (((length < 0) 
                        || ((start + length) > buffer.Length))) {
                throw new System.ArgumentOutOfRangeException("length");
            }
            MimicryTemplate result = new MimicryTemplate();
            ProtoSharp.ProtoReader reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        
        public MimicryTemplate Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        
        public MimicryTemplate Deserialize(byte[] buffer) {
            if ((buffer == null)) {
                return Deserialize_Static(null, 0, 0);
            }
            else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
        
        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }
        
        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer) {
            if ((buffer == null)) {
                return Deserialize_Static(null, 0, 0);
            }
            else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
