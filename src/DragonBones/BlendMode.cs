namespace DragonBones
{
    /// <summary>
    /// - The blend mode.
    /// </summary>
    /// <version>3.0</version>
    /// <language>en_US</language>
    public enum BlendMode
    {
        /// <summary>
        /// - unknown.
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        None = -1,
        /// <summary>
        /// - Mixing.
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Normal = 0,
        /// <summary>
        /// - Additive blending.
        /// @see flash.display.BlendMode#ADD
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Add = 1,
        /// <summary>
        /// - Alpha blending.
        /// @see flash.display.BlendMode#ALPHA
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Alpha = 2,
        /// <summary>
        /// - Darken blending.
        /// @see flash.display.BlendMode#DARKEN
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Darken = 3,
        /// <summary>
        /// - Difference blending.
        /// @see flash.display.BlendMode#DIFFERENCE
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Difference = 4,
        /// <summary>
        /// - Erase blending.
        /// @see flash.display.BlendMode#ERASE
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Erase = 5,
        /// <summary>
        /// - Hardlight blending.
        /// @see flash.display.BlendMode#HARDLIGHT
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        HardLight = 6,
        /// <summary>
        /// - Invert blending.
        /// @see flash.display.BlendMode#INVERT
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Invert = 7,
        /// <summary>
        /// - Layer blending.
        /// @see flash.display.BlendMode#LAYER
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Layer = 8,
        /// <summary>
        /// - Lighten blending.
        /// @see flash.display.BlendMode#LIGHTEN
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Lighten = 9,
        /// <summary>
        /// - Multiply blending.
        /// @see flash.display.BlendMode#MULTIPLY
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Multiply = 10,
        /// <summary>
        /// - Overlay blending.
        /// @see flash.display.BlendMode#OVERLAY
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Overlay = 11,
        /// <summary>
        /// - Screen blending.
        /// @see flash.display.BlendMode#SCREEN
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Screen = 12,
        /// <summary>
        /// - Subtract blending.
        /// @see flash.display.BlendMode#SUBTRACT
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Subtract = 13
    }
}
