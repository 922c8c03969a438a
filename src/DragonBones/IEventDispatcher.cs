namespace DragonBones
{
    /// <summary>
    /// Listeners receive the type string together with the payload. One delegate registered under
    /// several types can therefore branch on the type.
    /// </summary>
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    /// <summary>
    /// - The event interface.
    /// </summary>
    /// <version>3.0</version>
    /// <language>en_US</language>
    public interface IEventDispatcher<T>
    {
        /// <summary>
        /// - Checks whether the object has any listeners registered for a specific type of event.
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        bool HasEventListener(string type);

        /// <summary>
        /// - Registers an event listener object with an IEventDispatcher object so that the listener receives notification of an event.
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        void AddEventListener(string type, ListenerDelegate<T> listener);

        /// <summary>
        /// - Removes a listener from the IEventDispatcher object.
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        void RemoveEventListener(string type, ListenerDelegate<T> listener);

        /// <summary>
        /// - Dispatches an event into the event flow.
        /// </summary>
        /// <version>3.0</version>
        /// <language>en_US</language>
        void DispatchEvent(string type, T eventObject);
    }
}
