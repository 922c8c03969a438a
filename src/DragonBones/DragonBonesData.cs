using UnityEngine;

namespace DragonBones
{
    /// <summary>
    /// - The sorting mode for the display object list in the armature.
    /// </summary>
    /// <version>3.0</version>
    /// <language>en_US</language>
    public enum SortingMode
    {
        /// <summary>
        /// - Arrange the display object list in ascending order based on the Z value of the display object.
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        SortByZ = 0,
        /// <summary>
        /// - Arrange the display object list in ascending order based on the DrawOrder value of the display object.
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        SortByOrder = 1
    }

    /// <summary>
    /// These are bit flags that can be OR-ed together, with 0 meaning inside. For example, Left|Top
    /// is 5 and Right|Bottom is 10.
    /// </summary>
    enum OutCode
    {
        InSide = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }
}
