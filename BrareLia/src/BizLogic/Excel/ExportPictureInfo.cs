using System.Xml.Serialization;

namespace BrareLia.BizLogic.Excel
{
    /// <summary>
    /// 导出图片配置信息
    /// </summary>
    public class ExportPictureInfo
    {

    }
}
