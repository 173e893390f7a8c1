/*
 * Seven log severities, numbered 0–6 in declaration order.
 */
#region Enums

public enum LogSeverity
{
    Log,
    LogDebug,
    LogInfo,
    LogWarning,
    LogAssert,
    LogError,
    LogException
}

#endregion
