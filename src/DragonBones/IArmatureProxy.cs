namespace DragonBones
{
    /// <summary>
    /// - The armature proxy interface.
    /// </summary>
    /// <version>3.0</version>
    /// <language>en_US</language>
    public interface IArmatureProxy : IEventDispatcher<EventObject>
    {
        /// <summary>
        /// - Clear the armature proxy.
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        void _onClear();

        void Dispose(bool disposeProxy);

        /// <summary>
        /// - The armature.
        /// </summary>
        /// <see cref="DragonBones.Armature"/>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Armature armature
        {
            // Get-only here, so callers cannot replace the armature through the proxy.
            get;
        }

        /// <summary>
        /// - The animation player.
        /// </summary>
        /// <see cref="DragonBones.Animation"/>
        /// <version>3.0</version>
        /// <language>en_US</language>
        Animation animation
        {
            // Also get-only, so the animation player cannot be swapped through this interface.
            get;
        }
    }
}
