/// <summary>
/// Entry ids 1–6, plus 99 for others; frontend and backend status values 1 and 2.
/// </summary>
public enum Tp2Entry
{
    ENTRY_ID_QZONE = 1,
    ENTRY_ID_MM = 2,
    ENTRT_ID_FACEBOOK = 3,
    ENTRY_ID_TWITTER = 4,
    ENTRY_ID_LINE = 5,
    ENTRY_ID_WHATSAPP = 6,
    ENTRY_ID_OTHERS = 99,
}

public enum Tp2GameStatus
{
    FRONTEND = 1,
    BACKEND = 2,
}
