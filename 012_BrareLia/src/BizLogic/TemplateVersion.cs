namespace BrareLia.BizLogic
{
    /// <summary>
    /// The kind of a report template (ExportHelper.CheckIsTheTemplateVersion): version 1 marks the chart
    /// areas for picture mapping, version 2 marks them with cell comments.
    /// </summary>
    public enum TemplateVersion
    {
        PcitureMapping,
        WithComment
    }
}
