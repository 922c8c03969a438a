namespace DragonBones
{
    /// <summary>
    /// - Any instance of animations can be added to WorldClock, and the slot and armature have been added in the worldClock by default.
    /// </summary>
    /// <version>3.0</version>
    /// <language>en_US</language>
    public interface IAnimateble
    {
        /// <summary>
        /// - Advance time.
        /// </summary>
        /// <param name="passedTime">- The delta time. (In seconds)</param>
        /// <version>3.0</version>
        /// <language>en_US</language>
        void AdvanceTime(float passedTime);

        /// <summary>
        /// - 当前所属的 Worldclock 实例，可以手动更新当前对象应该属于的 Worldclock 实例。
        /// </summary>
        /// <see cref="DragonBones.WorldClock"/>
        /// <version>3.0</version>
        /// <language>zh_CN</language>
        WorldClock clock
        {
            // Both accessors are required, so implementers must let callers reassign the clock as
            // well as read it.
            get;
            set;
        }

    }
}
