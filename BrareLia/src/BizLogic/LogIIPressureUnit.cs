namespace BrareLia.BizLogic
{
    /// <summary>
    /// 压力单位类
    /// </summary>
    public class LogIIPressureUnit
    {
        /// <summary>
        /// 单位名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 单位别名
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// 单位全称
        /// </summary>
        public string OfficialName { get; set; }

        /// <summary>
        /// 单位系数
        /// </summary>
        public decimal Coefficient { get; set; }

        /// <summary>
        /// 参考单位
        /// </summary>
        public string ReferenceUnit { get; set; }

        /// <summary>
        /// 是否系统定义单位。true为系统定义单位，false为自定义单位
        /// </summary>
        public bool IsSystemUnit { get; set; }

        /// <summary>
        /// Leaves the strings null, the coefficient zero and IsSystemUnit false.
        /// </summary>
        public LogIIPressureUnit() { }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="name">单位的数据库字段</param>
        /// <param name="alias">单位的别名</param>
        /// <param name="officialName">单位的全称，用于显示</param>
        /// <param name="coefficient">和基准单位的转换系数</param>
        /// <param name="referenceUnitName">基准单位的数据库字段</param>
        /// <param name="systemUnit">是否为系统单位</param>
        public LogIIPressureUnit(string name, string alias, string officialName, decimal coefficient, string referenceUnitName, bool systemUnit)
        {
            this.Name = name;
            this.Alias = alias;
            this.OfficialName = officialName;
            // The factor relating this unit to the unit named in ReferenceUnit. Decimal keeps
            // factors such as 0.001 exact.
            this.Coefficient = coefficient;
            this.ReferenceUnit = referenceUnitName;
            this.IsSystemUnit = systemUnit;
        }

        /// <summary>
        /// Lists and combo boxes that show units display Name, not OfficialName.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

    }
}
