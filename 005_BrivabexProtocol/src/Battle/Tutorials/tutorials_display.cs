using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle.Tutorials {
/// <summary>
/// Center is 0, the default anchor. The four corners come after the four edges.
/// </summary>
public enum UIAnchor {
    Center = (int) 0,
    Top = (int) 1,
    Bottom = (int) 2,
    Left = (int) 3,
    Right = (int) 4,
    TopLeft = (int) 5,
    TopRight = (int) 6,
    BottomLeft = (int) 7,
    BottomRight = (int) 8,
}

public enum UIHintType {
    Arrow = (int) 0,
    Click = (int) 1,
    Slide = (int) 2,
    Press = (int) 3,
    Highlight = (int) 4,
}

public enum UITextType {
    Popup = (int) 0,
    Target = (int) 1,
    Tips = (int) 2,
}
}
