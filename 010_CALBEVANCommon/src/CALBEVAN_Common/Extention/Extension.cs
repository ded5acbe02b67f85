namespace Calbevan.Common.Extension
{
    public  static class Extension
    {
        /// <summary>
        /// to string that returns empty string when value is null
        /// </summary>
        public static string ToStringSafeNull(this object value)
        {
            // Null becomes an empty string; any other value uses its own ToString override.
            return (value ?? string.Empty).ToString();
        }
    }
}
