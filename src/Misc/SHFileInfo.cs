using System;

namespace ImageToPDFLib.Misc
{
    /// <summary>
    /// A flags enum, so values combine with bitwise OR; ILS_NORMAL (0) means no flag is set.
    /// </summary>
    [Flags]
    public enum ImageListDrawStateConstants
    {
        ILS_NORMAL = 0x0,
        ILS_GLOW = 0x1, // The color for the Glow effect
        ILS_SHADOW = 0x2, // The color for the shadow effect
        ILS_SATURATE = 0x4, // The amount to blend the image
        ILS_ALPHA = 0x8  // The alpha for the drawing effect
    }
    /// <summary>
    /// Icon state constants
    /// </summary>
    [Flags]
    public enum ShellIconStateConstants
    {
        /// <summary>
        /// Normal is 0; the other values are separate bits and may be combined.
        /// </summary>
        ShellIconStateNormal = 0,
        ShellIconStateLinkOverlay = 0x8000,
        ShellIconStateSelected = 0x10000,
        ShellIconStateOpen = 2,
        ShellIconAddOverlays = 0x20
    }
    /// <summary>
    /// Possible flags for the SHGetImageList system function
    /// </summary>
    public enum SystemImageListSize
    {
        /// <summary>
        /// Plain values, not flags, so only one size applies at a time.
        /// </summary>
        LargeIcons = 0x0,
        SmallIcons = 0x1,
        ExtraLargeIcons = 0x2
    }
}
