/*
 * Tells whether an icon status is terminal. The five failure statuses and FinalAudit return true,
 * and every other status, Initial included, falls through to false.
 */
namespace Brivabex.Protocol.Messages
{
    public static class IconStatusExtensions
    {
        public static bool IsCompleted(this IconStatus status)
        {
            switch (status)
            {
                case IconStatus.ChunkUploadFailure:
                case IconStatus.ThumbnailGenerationFailure:
                case IconStatus.CdnPrefetchFailure:
                case IconStatus.PreliminaryAuditFailure:
                case IconStatus.FinalAuditFailure:
                case IconStatus.FinalAudit:
                    return true;
            }

            return false;
        }
    }
}
