namespace Selbera.Json
{
    /// <summary>
    /// One logged control curve of a temperature controller, as the instrument lists it in JSON: where its
    /// data file and its image lie on the instrument.
    /// </summary>
    public class TemControlDataLoggingInfo
    {
        public string DataFilePath { get; set; }
        public string DataImagePath { get; set; }
    }
}
