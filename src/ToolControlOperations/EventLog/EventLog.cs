namespace ToolControlOperations.EventLog
{
    public static class EventLog
    {
        /// <summary>
        /// The location at the root of LocationsClosure, the ancestor of every other.
        /// </summary>
        public const int ROOT_LOCATION_ID = 1;
    }
}
