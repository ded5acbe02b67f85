namespace Calbevan.Feature.Router.TraySide
{
    /// <summary> Names of the events the tray side sends to its requesters </summary>
    public static class Constants
    {
        public static class Events
        {
            public const string OnStatusChange = nameof(OnStatusChange);
        }
    }
}
