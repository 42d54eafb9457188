namespace System
{
    public static class StringExtension
    {
        /// <summary>string.Format with this text as the format.</summary>
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
