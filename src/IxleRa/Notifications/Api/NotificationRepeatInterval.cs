namespace IxleRa.Notifications.Api
{
    /// <summary>
    /// List of possible repeat intervals for local and remote notifications.
    /// </summary>
    public enum NotificationRepeatInterval
    {
        /// <summary>
        /// Implicit values start at zero, so reordering or inserting renumbers every later member.
        /// </summary>
        NONE,
        MINUTE,
        HOUR,
        DAY,
        WEEK,
        MONTH,
        YEAR
    }
}
