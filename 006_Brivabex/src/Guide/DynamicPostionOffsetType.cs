namespace Brivabex.Guide
{
    /// <summary>
    /// Depth offsets passed to GetDynamicStuffPosition; ReferencePoint draws at the depth of the
    /// point itself (offset 0).
    /// </summary>
    enum DynamicPostionOffsetType
    {
        ReferencePoint = 0,
    }
}
