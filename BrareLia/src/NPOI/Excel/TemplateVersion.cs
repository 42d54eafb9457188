namespace Selbera.NPOI.Excel
{
    /// <summary>
    /// How a report template says where chart pictures go: at fixed places (picture mapping) or at cells
    /// carrying a marker comment such as "#Chart1#".
    /// </summary>
    public enum TemplateVersion
    {
        PcitureMapping,
        WithComment
    }
}
