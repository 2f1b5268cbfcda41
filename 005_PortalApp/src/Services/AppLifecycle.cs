namespace PortalApp.Services
{
    /// <summary>
    /// Provides global access to application lifecycle events such as sleep and wake.
    /// 
    /// This is a static class that exposes events for other parts of the app to subscribe to
    /// without needing a direct reference to the Application class.
    /// 
    /// Use this when your ViewModel or Service needs to respond to app state changes.
    /// </summary>
    public static class AppLifecycle
    {
        /// <summary>
        /// Event triggered when the application goes to sleep (e.g., minimized or backgrounded).
        /// </summary>
        public static event Action Stopped;

        /// <summary>
        /// Event triggered when the application resumes from sleep.
        /// </summary>
        public static event Action Resumed;

        /// <summary>
        /// Internal method to raise the Stopped event.
        /// Should only be called from the Application class.
        /// </summary>
        internal static void OnStopped() => Stopped?.Invoke();

        /// <summary>
        /// Internal method to raise the Resumed event.
        /// Should only be called from the Application class.
        /// </summary>
        internal static void OnResumed() => Resumed?.Invoke();
    }

}
