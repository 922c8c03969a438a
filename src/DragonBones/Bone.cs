using UnityEngine;

namespace DragonBones
{
    public enum ActionType
    {
        /// <summary>
        /// -1 marks no action, which leaves 0 for the first real type.
        /// </summary>
        None = -1,
        Play = 0
    }

    /// <summary>
    /// - The tween easing type.
    /// </summary>
    /// <version>3.0</version>
    /// <language>en_US</language>
    enum TweenType
    {
        /// <summary>
        /// - No tween.
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        None = 0,
        /// <summary>
        /// - Tween once.
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Once = 1,
        /// <summary>
        /// - Loop Tween.
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Always = 2
    }

    /// <summary>
    /// These are three ordered levels from 0 to 2. They are not bit flags, so they are never
    /// combined with bitwise or.
    /// </summary>
    enum BoneTransformDirty
    {
        None = 0,
        Self = 1,
        All = 2
    }
}
