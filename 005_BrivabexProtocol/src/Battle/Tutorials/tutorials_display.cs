/*
 * Enums for tutorial UI: nine screen anchors numbered 0 to 8, five hint styles and three text
 * kinds.
 */
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle.Tutorials {
public enum UIAnchor {
    Center = 0,
    Top = 1,
    Bottom = 2,
    Left = 3,
    Right = 4,
    TopLeft = 5,
    TopRight = 6,
    BottomLeft = 7,
    BottomRight = 8,
}

public enum UIHintType {
    Arrow = 0,
    Click = 1,
    Slide = 2,
    Press = 3,
    Highlight = 4,
}

public enum UITextType {
    Popup = 0,
    Target = 1,
    Tips = 2,
}
}
