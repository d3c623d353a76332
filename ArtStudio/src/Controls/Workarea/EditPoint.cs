using System;

namespace ArtStudio.Controls.Workarea
{
    /// <summary>
    /// Edges of a sprite's rectangle that a drag moves: a corner moves two edges, All moves the
    /// whole sprite.
    /// </summary>
    [Flags]
    internal enum EditPoint
    {
        None = 0,
        Left = 0x01,
        Top = 0x02,
        Right = 0x10,
        Bottom = 0x20,
        LeftTop = Left | Top,
        LeftBottom = Left | Bottom,
        RightTop = Right | Top,
        RightBottom = Right | Bottom,
        All = Left | Top | Right | Bottom
    }
}
