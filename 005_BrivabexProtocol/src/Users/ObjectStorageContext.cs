/*
 * Validates and records a user's object uploads as events: creating a manifest, marking chunks
 * uploaded and updating a processing status. Each public command builds an event from the request
 * and current State. Called without a response, it only runs the local checks and reports Ok. With
 * a response, the response's result is mapped onto the event, and an unlisted result throws
 * NotSupportedException. OnApplyEvent then changes State only for Ok events, creating the
 * manifest, recording a chunk index or setting the status. Only the Icon object type is handled;
 * other types throw when a manifest is created on apply or looked up.
 */
using System;
using System.Collections.Generic;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;

namespace Brivabex.Protocol.Users
{
    public sealed class ObjectStorageContext : GameplayContext<ObjectStorageSnapshot>
    {
        internal ObjectStorageContext(UserEntity user, ObjectStorageSnapshot snapshot) :
            base(user, snapshot)
        {
        }

        /// <summary>
        /// The size check uses the icon limit from DataConfig for every object type. Zero bytes is
        /// rejected before the limit check, and a size equal to the limit passes. Applying an Ok
        /// event reads ObjectId and ChunkSize through .Value, and only the response path fills
        /// them, so the event to apply must be the one built with a response.
        /// </summary>
        public ObjectStorageManifestCreatedEvent CreateObjectStorageManifest(CreateObjectStorageManifest request, ObjectStorageCreatedEvent response = null)
        {
            ObjectStorageManifestCreatedEvent e = User.CreateEvent<ObjectStorageManifestCreatedEvent>();

            e.ObjectType = request.ObjectType;
            e.FileBytes = request.FileBytes;

            if (request.FileBytes == 0)
                e.R = ObjectStorageManifestCreatedEvent.Result.ZeroFileSize;
            else if (request.FileBytes > DataConfig.User.ObjectStorage.Icon.MaxFileBytes)
                e.R = ObjectStorageManifestCreatedEvent.Result.MaxFileBytes;
            else
            {
                if (response != null)
                    CreateObjecStorageManifest(e, response);
                else
                    e.R = ObjectStorageManifestCreatedEvent.Result.Ok;
            }
            return e;
        }

        /// <summary>
        /// Maps the storage service's creation result onto the manifest event. On Ok it copies the
        /// object id and ChunkSize, which later bounds chunk indices and so acts as the number of
        /// chunks.
        /// </summary>
        private static void CreateObjecStorageManifest(ObjectStorageManifestCreatedEvent e, ObjectStorageCreatedEvent response)
        {
            switch (response.R)
            {
                case ObjectStorageCreatedEvent.Result.Ok:
                    e.R = ObjectStorageManifestCreatedEvent.Result.Ok;
                    e.ObjectId = response.ObjectId;
                    e.ChunkSize = response.ChunkSize;
                    break;

                case ObjectStorageCreatedEvent.Result.CreateObjectFailure:
                    e.R = ObjectStorageManifestCreatedEvent.Result.CreateManifestFailure;
                    break;

                default:
                    throw new NotSupportedException(response.R.ToString());
            }
        }

        public ObjectStorageChunkUploadedEvent UploadObjectStorageChunk(UploadObjectStorageChunk request, ObjectStorageChunkDataUpdatedEvent response = null)
        {
            ObjectStorageChunkUploadedEvent e = User.CreateEvent<ObjectStorageChunkUploadedEvent>();

            e.ObjectType = request.ObjectType;
            e.ObjectId = request.ObjectId;
            e.ChunkIndex = request.ChunkIndex;

            // FindObjectManifest returns null when no manifest of this type has this id, which
            // becomes ObjectManifestNotExist.
            ObjectStorageSnapshot.Manifest manifest = FindObjectManifest(e.ObjectType, e.ObjectId);

            // Checks run in order and the first failure wins. Valid indices run from 0 to
            // ChunkSize - 1: with ChunkSize 4, index 3 passes and index 4 gives InvalidChunkIndex.
            // A null UploadedChunkIndices means no chunk has been recorded yet, so nothing counts
            // as a duplicate.
            if (manifest == null)
                e.R = ObjectStorageChunkUploadedEvent.Result.ObjectManifestNotExist;
            else if (e.ChunkIndex < 0 || e.ChunkIndex >= manifest.ChunkSize)
                e.R = ObjectStorageChunkUploadedEvent.Result.InvalidChunkIndex;
            else if (manifest.UploadedChunkIndices != null && manifest.UploadedChunkIndices.Contains(e.ChunkIndex))
                e.R = ObjectStorageChunkUploadedEvent.Result.ChunkAlreadyUploaded;
            else
            {
                // The local checks passed, but a given response can still report its own failure,
                // which is copied onto the event.
                if (response != null)
                    UploadObjectStorageChunk(e, response);
                else
                    e.R = ObjectStorageChunkUploadedEvent.Result.Ok;
            }

            return e;
        }

        /// <summary>
        /// One-to-one mapping of the chunk-data result. Any result not listed throws instead of
        /// being mapped to a nearby code.
        /// </summary>
        private void UploadObjectStorageChunk(ObjectStorageChunkUploadedEvent e, ObjectStorageChunkDataUpdatedEvent response)
        {
            switch (response.R)
            {
                case ObjectStorageChunkDataUpdatedEvent.Result.Ok:
                    e.R = ObjectStorageChunkUploadedEvent.Result.Ok;
                    break;

                case ObjectStorageChunkDataUpdatedEvent.Result.InvalidChunkIndex:
                    e.R = ObjectStorageChunkUploadedEvent.Result.InvalidChunkIndex;
                    break;

                case ObjectStorageChunkDataUpdatedEvent.Result.InvalidChunkBytes:
                    e.R = ObjectStorageChunkUploadedEvent.Result.InvalidChunkBytes;
                    break;

                case ObjectStorageChunkDataUpdatedEvent.Result.ChunkDataAlreadyExists:
                    e.R = ObjectStorageChunkUploadedEvent.Result.ChunkDataAlreadyExists;
                    break;

                case ObjectStorageChunkDataUpdatedEvent.Result.AllChunkDataExist:
                    e.R = ObjectStorageChunkUploadedEvent.Result.AllChunkDataExist;
                    break;

                default:
                    throw new NotSupportedException(response.R.ToString());
            }
        }

        public ObjectStorageStatusUpdatedEvent UpdateObjectProcessStatus(UpdateObjectStorageStatus request, QueryObjectStorageStatusAck response = null)
        {
            ObjectStorageStatusUpdatedEvent e = User.CreateEvent<ObjectStorageStatusUpdatedEvent>();
            e.ObjectType = request.ObjectType;
            e.ObjectId = request.ObjectId;

            ObjectStorageSnapshot.Manifest manifest = FindObjectManifest(e.ObjectType, e.ObjectId);
            // A manifest whose status IsCompleted reports as completed takes no further status
            // updates.
            if (manifest == null)
                e.R = ObjectStorageStatusUpdatedEvent.Result.ObjectManifestNotExist;
            else if (IsObjectManifestCompleted(manifest))
                e.R = ObjectStorageStatusUpdatedEvent.Result.ObjectManifestAlreadyComplete;
            else
            {
                if (response != null)
                    UpdateObjectProcessStatus(e, manifest, response);
                else
                    e.R = ObjectStorageStatusUpdatedEvent.Result.Ok;
            }

            return e;
        }

        private void UpdateObjectProcessStatus(ObjectStorageStatusUpdatedEvent e, ObjectStorageSnapshot.Manifest manifest, QueryObjectStorageStatusAck response)
        {
            switch (response.R)
            {
                case QueryObjectStorageStatusAck.Result.Ok:
                    {
                        // Statuses are compared as ints, and on apply the int is cast straight to
                        // IconStatus. Example: if the icon holds status 2, a response of 2 gives
                        // StatusNotChanged and nothing is applied, while 3 gives Ok with Status 3.
                        if (GetObjectManifestStatus(manifest) != response.Status)
                        {
                            e.R = ObjectStorageStatusUpdatedEvent.Result.Ok;
                            e.Status = response.Status;
                        }
                        else
                            e.R = ObjectStorageStatusUpdatedEvent.Result.StatusNotChanged;
                    }
                    break;

                default:
                    throw new NotSupportedException(response.R.ToString());
            }
        }

        /// <summary>
        /// Events of any other type are ignored by this context.
        /// </summary>
        internal override void OnApplyEvent(Event @event)
        {
            switch (@event)
            {
                case ObjectStorageManifestCreatedEvent objecStorageManifestCreatedEvent:
                    OnObjecStorageManifestCreatedEvent(objecStorageManifestCreatedEvent);
                    break;

                case ObjectStorageChunkUploadedEvent chunkUploadedEvent:
                    OnObjectStorageChunkUploadedEvent(chunkUploadedEvent);
                    break;

                case ObjectStorageStatusUpdatedEvent statusUpdatedEvent:
                    OnObjectProcessStatusUpdatedEvent(statusUpdatedEvent);
                    break;
            }
        }

        void OnObjecStorageManifestCreatedEvent(ObjectStorageManifestCreatedEvent e)
        {
            if (e.R != ObjectStorageManifestCreatedEvent.Result.Ok)
                return;

            // The new manifest is appended to State.Icons. CreateTime comes from the event's
            // Timestamp, so replaying the event gives the same time.
            ObjectStorageSnapshot.Manifest manifest = CreateObjectManifest(e.ObjectType);

            manifest.Id = e.ObjectId.Value;
            manifest.FileBytes = e.FileBytes;
            manifest.ChunkSize = e.ChunkSize.Value;
            manifest.CreateTime = e.Timestamp;
        }

        void OnObjectStorageChunkUploadedEvent(ObjectStorageChunkUploadedEvent e)
        {
            if (e.R != ObjectStorageChunkUploadedEvent.Result.Ok)
                return;

            // An Ok chunk event comes from UploadObjectStorageChunk, which found this manifest, so
            // the lookup is used without a null check. The index list is created on the first
            // uploaded chunk.
            ObjectStorageSnapshot.Manifest manifest = FindObjectManifest(e.ObjectType, e.ObjectId);
            if (manifest.UploadedChunkIndices == null)
                manifest.UploadedChunkIndices = new List<int>();
            manifest.UploadedChunkIndices.Add(e.ChunkIndex);
        }

        void OnObjectProcessStatusUpdatedEvent(ObjectStorageStatusUpdatedEvent e)
        {
            if (e.R != ObjectStorageStatusUpdatedEvent.Result.Ok)
                return;

            ObjectStorageSnapshot.Manifest manifest = FindObjectManifest(e.ObjectType, e.ObjectId);
            // Status is set only on the response path with an Ok result, which is the only case
            // that reaches this line.
            SetObjectManifestStatus(manifest, e.Status.Value);
        }

        /// <summary>
        /// Creates the typed manifest for an object type and adds it to State. Any type other than
        /// Icon throws before State is touched.
        /// </summary>
        ObjectStorageSnapshot.Manifest CreateObjectManifest(ObjectStorageType objectType)
        {
            switch (objectType)
            {
                case ObjectStorageType.Icon:
                    {
                        var iconManifest = new ObjectStorageSnapshot.IconManifest();
                        this.State.Icons.Add(iconManifest);
                        return iconManifest;
                    }

                default:
                    throw new NotSupportedException(objectType.ToString());
            }
        }

        /// <summary>
        /// Returns the first manifest with a matching id, or null when there is none, which callers
        /// turn into ObjectManifestNotExist. Throws for types other than Icon.
        /// </summary>
        public ObjectStorageSnapshot.Manifest FindObjectManifest(ObjectStorageType objectType, ulong objectId)
        {
            switch (objectType)
            {
                case ObjectStorageType.Icon:
                    return this.State.Icons.Find(i => i.Id == objectId);

                default:
                    throw new NotSupportedException(objectType.ToString());
            }
        }

        /// <summary>
        /// Throws for any manifest that is not an IconManifest, so the caller must pass one found
        /// through FindObjectManifest.
        /// </summary>
        public bool IsObjectManifestCompleted(ObjectStorageSnapshot.Manifest manifest)
        {
            switch (manifest)
            {
                case ObjectStorageSnapshot.IconManifest icon:
                    return (icon.Status).IsCompleted();

                default:
                    throw new NotSupportedException(manifest.ToString());
            }
        }

        /// <summary>
        /// Converts an icon's status to the int used on events and responses; other manifest kinds
        /// throw.
        /// </summary>
        int GetObjectManifestStatus(ObjectStorageSnapshot.Manifest manifest)
        {
            switch (manifest)
            {
                case ObjectStorageSnapshot.IconManifest icon:
                    return (int)icon.Status;

                default:
                    throw new NotSupportedException(manifest.ToString());
            }
        }

        /// <summary>
        /// The reverse of GetObjectManifestStatus: casts the event's int back to IconStatus, and
        /// other manifest kinds throw.
        /// </summary>
        void SetObjectManifestStatus(ObjectStorageSnapshot.Manifest manifest, int status)
        {
            switch (manifest)
            {
                case ObjectStorageSnapshot.IconManifest icon:
                    icon.Status = (IconStatus)status;
                    break;

                default:
                    throw new NotSupportedException(manifest.ToString());
            }
        }
    }
}
