namespace BrareLia.Base
{
    /// <summary>
    /// Reads and writes the program's ini profile through Utilities.
    /// </summary>
    public static class iProfile
    {
        public static string GetValue(string section, string key, string filePath)
        {
            return Utilities.ReadINIValue(filePath, section, key);
        }

        public static void SetValue(string section, string key, string value, string filePath)
        {
            Utilities.WriteINIValue(filePath, section, key, value);
        }
    }
}
