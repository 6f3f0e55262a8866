using System;

namespace SystemTrayNotification 
{
    /// <summary>
    /// Type of notification event 
    /// </summary>
    public enum SystemTrayNotificationEventType
    {
        /// <summary>
        /// Notification message is going to hide.
        /// </summary>
        Hiding = 0,

        /// <summary>
        /// Notification message is showing.
        /// </summary>
        Showing = 1,

        /// <summary>
        /// Notification message is starting animation.
        /// </summary>
        StartingAnimation = 2,

        /// <summary>
        /// Notification message is ending animation.
        /// </summary>
        StopingAnimation = 3,

        /// <summary>
        /// System tray icon has been changed.
        /// </summary>
        IconChanged = 4,

        /// <summary>
        /// SystemTrayNotification is going to get disposed.
        /// </summary>
        Disposing = 5
    }
}
