/*
 * Uploads a local file to object storage as a CoroutineDirector in three stages: create a
 * manifest, send each chunk not yet uploaded, then poll the status until the manifest is complete.
 * Each message is first checked against AppRuntime.User.Entity.ObjectStorage, and only an Ok
 * result there lets the matching request go to the server. A non-Ok result at either step shows a
 * message box and ends that stage. m_progress grows by each stage's share (0.1, 0.8 and 0.1 by
 * default), and Progress reports it clamped to 0..1.
 */
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.ObjectStorage;
using Messages = Brivabex.Protocol.Messages;
using UI = Brivabex.UI;
using UnityEngine;
using System.Collections;
using System.IO;
using ProtocolSnapshot = Brivabex.Protocol.Messages.ObjectStorageSnapshot;
using System;

namespace Brivabex.Users
{
    class UploadFileDirector : CoroutineDirector
    {
        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="objectType">文件类型</param>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public static UploadFileDirector Create(Messages.ObjectStorageType objectType, string filePath)
        {
            UploadFileDirector director = GameDirector.CreateDefault<UploadFileDirector>();
            director.Initialize(objectType, filePath);
            return director;
        }

        /// <summary>
        /// Reads the file's length up front for the manifest's FileBytes, then starts
        /// MainCoroutine.
        /// </summary>
        private void Initialize(Messages.ObjectStorageType objectType, string filePath)
        {
            m_objectType = objectType;
            m_filePath = filePath;
            m_fileInfo = new FileInfo(filePath);
            CreateMainCoroutine(MainCoroutine());
        }

        /// <summary>
        /// An existing manifest only adds its progress share. Chunks and status run only when a
        /// manifest exists, so a failed CreateManifest, which leaves it null, ends the upload.
        /// </summary>
        private IEnumerator MainCoroutine()
        {
            if (m_objectManifest == null)
            {
                yield return CreateCoroutine(CreateManifest());
            }
            else
            {
                m_progress += m_createManifestProgress;
            }
            if (m_objectManifest != null)
            {
                yield return CreateCoroutine(UploadChunks());
                yield return CreateCoroutine(UpdateStatus());
            }
        }

        /// <summary>
        /// The file length is cast to uint for FileBytes. On an Ok response the manifest is looked
        /// up by the returned ObjectId, and that manifest is what UploadChunks and UpdateStatus
        /// use.
        /// </summary>
        IEnumerator CreateManifest()
        {
            Messages.CreateObjectStorageManifest msg = new Messages.CreateObjectStorageManifest
            {
                ObjectType = Messages.ObjectStorageType.Icon,
                FileBytes = (uint)m_fileInfo.Length,
            };
            Messages.ObjectStorageManifestCreatedEvent e = AppRuntime.User.Entity.ObjectStorage.CreateObjectStorageManifest(msg);
            if (e.R != Messages.ObjectStorageManifestCreatedEvent.Result.Ok)
            {
                yield return UI.MessageBox.Show(e.R.ToString(), UI.PopupBox.Button.Ok);
                yield break;
            }
            IRequest request = AppRuntime.User.CreateObjectStorageManifest(msg);
            yield return request;
            Messages.ObjectStorageManifestCreatedEvent response = (Messages.ObjectStorageManifestCreatedEvent)request.ResponseMessage;
            if (response.R != Messages.ObjectStorageManifestCreatedEvent.Result.Ok)
            {
                yield return UI.MessageBox.Show(response.R.ToString(), UI.PopupBox.Button.Ok);
                yield break;
            }
            m_objectManifest = AppRuntime.User.Entity.ObjectStorage.FindObjectManifest(m_objectType, response.ObjectId.Value);
            m_progress += m_createManifestProgress;
            this.Log("{0:p2} Manifest created {1} {2}", m_progress, m_objectType, m_objectManifest.Id);
        }

        /// <summary>
        /// Each chunk earns two equal steps: one after reading and one after the server accepts it.
        /// With a 0.8 share and 4 chunks, progressStep is 0.1 and a finished chunk adds 0.2. Chunks
        /// already listed in UploadedChunkIndices are credited both steps up front and skipped.
        /// </summary>
        IEnumerator UploadChunks()
        {
            float progressStep = m_uploadChunksProgress * 1f / m_objectManifest.ChunkSize / 2;
            if (m_objectManifest.UploadedChunkIndices != null)
            {
                m_progress += m_objectManifest.UploadedChunkIndices.Count * progressStep * 2;
            }
            bool seek = false;
            using (FileStream stream = File.OpenRead(m_filePath))
            {
                // Chunks are MaxChunkBytes long, so chunk index starts at index * buffer.Length in
                // the file.
                byte[] buffer = new byte[DataConfig.User.ObjectStorage.Icon.MaxChunkBytes];
                for (int index = 0; index < m_objectManifest.ChunkSize; index += 1)
                {
                    if (m_objectManifest.UploadedChunkIndices != null && m_objectManifest.UploadedChunkIndices.Contains(index))
                    {
                        seek = true;
                        continue;
                    }
                    // Reads are sequential, so after uploaded chunks are skipped the stream is
                    // moved to the current chunk; if chunks 0 and 1 were uploaded, reading resumes
                    // at 2 * MaxChunkBytes.
                    if (seek)
                    {
                        stream.Seek(index * buffer.Length, SeekOrigin.Begin);
                        seek = false;
                    }
                    // The read is started asynchronously, and the coroutine yields each frame
                    // until it finishes so the frame loop keeps running.
                    IAsyncResult ar = stream.BeginRead(buffer, 0, buffer.Length, null, null);
                    while (!ar.IsCompleted)
                    {
                        yield return null;
                    }
                    int readSize = stream.EndRead(ar);
                    byte[] data;
                    // A short read, normally the last chunk, is copied into an array of exactly
                    // readSize bytes; full chunks send the shared buffer array itself.
                    if (readSize < buffer.Length)
                    {
                        data = new byte[readSize];
                        Array.Copy(buffer, data, readSize);
                    }
                    else
                    {
                        data = buffer;
                    }
                    m_progress += progressStep;
                    Messages.UploadObjectStorageChunk uploadMsg = new Messages.UploadObjectStorageChunk
                    {
                        ObjectType = m_objectType,
                        ObjectId = m_objectManifest.Id,
                        ChunkIndex = index,
                        ChunkData = data,
                    };
                    Messages.ObjectStorageChunkUploadedEvent e = AppRuntime.User.Entity.ObjectStorage.UploadObjectStorageChunk(uploadMsg);
                    if (e.R != Messages.ObjectStorageChunkUploadedEvent.Result.Ok)
                    {
                        yield return UI.MessageBox.Show(e.R.ToString(), UI.PopupBox.Button.Ok);
                        yield break;
                    }
                    IRequest request = AppRuntime.User.UploadObjectStorageChunk(uploadMsg);
                    yield return request;
                    Messages.ObjectStorageChunkUploadedEvent response = (Messages.ObjectStorageChunkUploadedEvent)request.ResponseMessage;
                    if (response.R != Messages.ObjectStorageChunkUploadedEvent.Result.Ok)
                    {
                        yield return UI.MessageBox.Show(response.R.ToString(), UI.PopupBox.Button.Ok);
                        yield break;
                    }
                    m_progress += progressStep;
                    this.Log("{0:p2} Chunk uploaded #{1} {2}B", m_progress, index, data.Length);
                }
            }
        }

        /// <summary>
        /// Sends an UpdateObjectStorageStatus request every 0.5 seconds until the entity reports
        /// the manifest complete, then adds the final share. Only icon manifests are handled. A
        /// non-Ok icon status is shown and ends the upload. An Ok status shows a completion box and
        /// logs the thumbnail CDN URL for each configured style. Any other manifest type throws
        /// NotSupportedException.
        /// </summary>
        IEnumerator UpdateStatus()
        {
            WaitForSeconds waitForNextRequest = new WaitForSeconds(0.5f);
            Messages.UpdateObjectStorageStatus msg = new Messages.UpdateObjectStorageStatus
            {
                ObjectType = m_objectType,
                ObjectId = m_objectManifest.Id,
            };
            while (!AppRuntime.User.Entity.ObjectStorage.IsObjectManifestCompleted(m_objectManifest))
            {
                yield return waitForNextRequest;
                yield return AppRuntime.User.UpdateObjectStorageStatus(msg);
            }
            m_progress += m_updateStatusProgress;
            this.Log("{0:p2} Status updated", m_progress);
            if (m_objectManifest is ProtocolSnapshot.IconManifest)
            {
                ProtocolSnapshot.IconManifest icon = (ProtocolSnapshot.IconManifest)m_objectManifest;
                if (icon.Status != Messages.IconStatus.Ok)
                {
                    yield return UI.MessageBox.Show(icon.Status.ToString(), UI.PopupBox.Button.Ok);
                    yield break;
                }
                yield return UI.MessageBox.Show("Upload complete", UI.PopupBox.Button.Ok);
                foreach (ObjectStorageConfig.ImageStyle style in DataConfig.User.ObjectStorage.Icon.ThumbnailStyles)
                {
                    string cdnUrl = DataConfig.User.ObjectStorage.Icon.GetThumbnailCdnUrl(m_objectManifest.Id, style);
                    this.Log("Uploaded: {0}", cdnUrl);
                }
            }
            else
            {
                throw new NotSupportedException(m_objectManifest.ToString());
            }
        }

        public Messages.ObjectStorageType Type
        {
            get
            {
                return m_objectType;
            }
        }

        public ProtocolSnapshot.Manifest Manifest
        {
            get
            {
                return m_objectManifest;
            }
        }

        /// <summary>
        /// Clamped to 0..1 whatever the serialized shares add up to.
        /// </summary>
        public float Progress
        {
            get
            {
                return Mathf.Clamp01(m_progress);
            }
        }

        /// <summary>
        /// Progress shares of the three stages, editable as serialized fields; the defaults add up
        /// to 1.
        /// </summary>
        [SerializeField]
        float m_createManifestProgress = 0.1f;

        [SerializeField]
        float m_uploadChunksProgress = 0.8f;

        [SerializeField]
        float m_updateStatusProgress = 0.1f;

        Messages.ObjectStorageType m_objectType;

        ProtocolSnapshot.Manifest m_objectManifest;

        string m_filePath;

        FileInfo m_fileInfo;

        float m_progress;
    }
}
