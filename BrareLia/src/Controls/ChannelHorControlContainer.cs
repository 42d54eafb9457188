/*
 * Builds and updates the per-channel display models that this control's bindings read, and turns
 * numeric sensor function and range codes into display text. The container is its own DataContext.
 * AddChannelHorControls makes one ChannelHorControlModel per channel config, colors it and appends
 * it to ModelList. RemoveChannelHorControls and UpdateChannelHorControls find models by
 * ChannelName. Selection changes reach each model through Select and UnSelect. A caller-owned
 * dictionary keyed by channel name keeps each channel's RGB values, so a channel added again later
 * gets the same color. One overload set takes LogIIChannelConfig and the other takes
 * DIFunctionChannelConfig.
 */
using T02_Tips;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using Selbera.Comm.Data.TAU;
using BrareLia.Module;

namespace BrareLia.Controls
{
    /// <summary>
    /// SingleChannelControl容器类
    /// </summary>
    public partial class ChannelHorControlContainer : UserControl, INotifyPropertyChanged
    {
       /// <summary>
       /// Source of channel colors, passed to GetBrush on every add; it is supplied by the caller,
       /// so several containers can share one generator.
       /// </summary>
       public Random Random { get; set; }
       /// <summary>
       /// T02Meter and Random are stored before InitializeComponent, so they are already set when
       /// the markup is built.
       /// </summary>
       public ChannelHorControlContainer(Random random,T02Meter meter)
        {
            T02Meter = meter;
            this.Random = random;
            InitializeComponent();
            
            // Replaces the collection with a fresh empty one; every later Add, Remove and lookup
            // works on this instance.
            this.ModelList = new ObservableCollection<ChannelHorControlModel>();
            // Setting DataContext to the control itself lets bindings in its markup resolve
            // directly against ModelList, SelectedModel and the other public properties.
            this.DataContext = this;
        }
        ObservableCollection<ChannelHorControlModel> _ModelList = new ObservableCollection<ChannelHorControlModel>();
        /// <summary>
        /// 各通道SingleChannelControl集合
        /// </summary>
        public ObservableCollection<ChannelHorControlModel> ModelList { get; set; }
        
        /// <summary>
        /// Plain auto-property with no change notification; ListView_SelectionChanged reads
        /// whatever value it holds at the moment the event runs.
        /// </summary>
        public ChannelHorControlModel SelectedModel { get; set; }
        public T02Meter T02Meter { get; set; }
        /// <summary>
        /// Keeps at most one highlighted channel: every model first loses its shadow effect, then
        /// the selected one gets it back.
        /// </summary>
        public void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // ToList takes a snapshot because ObservableCollection has no ForEach; UnSelect only
            // clears Effect, so nothing is added or removed while this runs.
            ModelList.ToList().ForEach(t => t.UnSelect());
            // When the selection is cleared, SelectedModel is null and all models simply stay
            // unselected; Select itself does nothing for a hidden channel.
            if (SelectedModel!=null)
            {
                SelectedModel.Select();
            }
        }
        /// <summary>
        /// 事件通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name; the handler is copied to a local first, so a
        /// subscriber that leaves between the null check and the call cannot cause a null
        /// invocation.
        /// </summary>
        protected void OnPropertyChanged(string propertyName = "")
        {
            var handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// 航空插拔 不代表传感器告知单通道宽度发生变化
        /// 让他告知下列列表减一吧 然后下列列表发消息给右边的折线图通道删除
        /// </summary>
        /// <param name="channelConfigs"></param>
        public void AddChannelHorControls(List<LogIIChannelConfig> channelConfigs, ref Dictionary<string, List<int>> dic)
        {
            // For each LogII config the channel name, label and function text are all
            // LogIIChannelType.ToString(), and the range text is LogIIChannelRange.ToString().
            // Each model is appended in input order, and IsShow starts true.
            foreach (LogIIChannelConfig channelConfig in channelConfigs)
            {
                ChannelHorControlModel model = new ChannelHorControlModel()
                {
                    MeterT02 = this.T02Meter,
                    ChannelName = channelConfig.LogIIChannelType.ToString(),
                    IsShow = true,
                };
                // A random brush is always drawn, even when the dictionary already has a color for
                // this name, so each added channel advances the Random by three values.
                SolidColorBrush brush1 = GetBrush(Random);
                // A stored color wins over the random one. The list at that key must hold at least
                // three ints in R, G, B order, and each is cast to byte. For example, the list
                // [30, 144, 255] gives Color.FromRgb(30, 144, 255).
                if (dic.ContainsKey(channelConfig.LogIIChannelType.ToString()))
                {
                    brush1 = new SolidColorBrush(Color.FromRgb((byte)dic[channelConfig.LogIIChannelType.ToString()][0],
                                        (byte)dic[channelConfig.LogIIChannelType.ToString()][1],
                                        (byte)dic[channelConfig.LogIIChannelType.ToString()][2]));
                    
                }

                // ChannelColor, the swatch brush, and Color, the plain value used for the meter's
                // line, get the same color here. They are separate properties, so changing one
                // later does not update the other.
                model.ChannelColor = brush1;
                model.Color = model.ChannelColor.Color;
                model.LableTxt = channelConfig.LogIIChannelType.ToString();
                
                model.FuncTxt = channelConfig.LogIIChannelType.ToString();
                model.RangeTxt = channelConfig.LogIIChannelRange.ToString();

                // Adding to the ObservableCollection raises CollectionChanged, so a bound list
                // shows the new row at once.
                ModelList.Add(model);

                // A name's color is recorded only the first time it is seen, so the first color
                // given to a channel stays with it for later calls. LogII type names and DI
                // channel names share this one dictionary, so equal keys share a color.
                if (!dic.ContainsKey(channelConfig.LogIIChannelType.ToString()))
                {
                    dic.Add(channelConfig.LogIIChannelType.ToString(), new List<int>() { brush1.Color.R, brush1.Color.G, brush1.Color.B });
                }
            }
        }
        /// <summary>
        /// Deletes the model whose ChannelName equals each config's LogIIChannelType text; configs
        /// with no matching model are ignored.
        /// </summary>
        public void RemoveChannelHorControls(List<LogIIChannelConfig> channelConfigs)
        {
            List<ChannelHorControlModel> deleteModels = new List<ChannelHorControlModel>();
            foreach (var item in channelConfigs)
            {
                // FirstOrDefault returns only the first match, so if two models have the same
                // name, one config removes just one of them.
                var model = ModelList.FirstOrDefault(t => t.ChannelName.Equals(item.LogIIChannelType.ToString()));
                if (model != null)
                {
                    deleteModels.Add(model);
                }
            }
            // Removal waits until every match is found, so every lookup runs against the full
            // list. If the same model is collected twice, the second Remove simply returns false.
            foreach (var item in deleteModels)
            {
                ModelList.Remove(item);
            }
        }
        /// <summary>
        /// 根据模块内部的传感器设置界面设置
        /// 传感器改变会影响指通道界面的文字及颜色
        /// </summary>
        /// <param name="channelConfigs"></param>
       public void UpdateChannelHorControls(List<LogIIChannelConfig> channelConfigs)
        {
            // For LogII configs only the label is refreshed, and it is set to the same type text
            // used as the name. Function, range and color stay as they were set at add time.
            List<ChannelHorControlModel> updateModels = new List<ChannelHorControlModel>();
            foreach (var item in channelConfigs)
            {
                var model = ModelList.FirstOrDefault(t => t.ChannelName.Equals(item.LogIIChannelType.ToString()));
                if (model != null)
                {
                    model.LableTxt = item.LogIIChannelType.ToString();
                }
            }
        }
        /// <summary>  
        /// 获取随机颜色  
        /// </summary>  
        /// <returns></returns>  
        public SolidColorBrush GetBrush(Random ran)
        {
            long a = DateTime.Now.Ticks;
            // Random.Next(255) gives 0 to 254, so each raw component is below 255.
            int RationG = ran.Next(255);
            int RationB = ran.Next(255);
            int RationR = ran.Next(255);
            // When the first two draws add up to more than 400, the third is replaced by the
            // amount over 400. For example, 250 + 200 = 450 gives 50. Since at most 254 + 254 =
            // 508, this value is at most 108.
            RationR = RationG + RationB > 400 ? RationG + RationB - 400 : RationR;
            // A value above 255 would be clamped here; every value reaching this line is already
            // at most 254.
            RationR = RationR > 255 ? 255 : RationR;
            // The arguments are passed in the order RationG, RationB, RationR, so RationG becomes
            // the red component, RationB the green and RationR the blue.
            return new SolidColorBrush(Color.FromRgb((byte)RationG, (byte)RationB, (byte)RationR));
        }
        /// <summary>
        /// 将原来的传感器类型转成字符串
        /// </summary>
        /// <param name="func">传感器类型</param>
        /// <returns></returns>
        public static string EnumToStringElectricalFunctionType(byte func)
        {
            // Maps a function code to its label. Codes 0 to 4 and 100 to 106 and 110 have labels.
            // Any other code, such as 5 or 107, falls through to "None".
            switch (func)
            {
                case 0:
                    return GetLangStr("Voltage");
                case 1:
                    return GetLangStr("Current");
                case 2:
                    return GetLangStr("Resistance");
                case 3:
                    return GetLangStr("RTD");
                case 4:
                    return GetLangStr("Thermistor");
                case 100:
                    return GetLangStr("TC");
                case 101:
                    return GetLangStr("Switch");
                case 102:
                    return GetLangStr("SPRT");
                case 103:
                    return GetLangStr("VoltageTransmitter");
                case 104:
                    return GetLangStr("CurrentTransmitter");
                case 105:
                    return GetLangStr("Standard TC");
                case 106:
                    return GetLangStr("Custom RTD");
                case 110:
                    return GetLangStr("StandardResistance");
                default:
                    break;
            }
            return GetLangStr("None");
        }

        /// <summary>
        /// 把传感器类型转成字符串
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static byte EnumToStringElectricalFunctionTypeBack(String item)
        {
            // Inverse of EnumToStringElectricalFunctionType: compares the text with each label in
            // turn and returns that label's code. A null item throws NullReferenceException at the
            // first Equals.
            if (item.Equals(GetLangStr("Voltage")))
            {
                return 0;
            }

            if (item.Equals(GetLangStr("Current")))
            {
                return 1;
            }

            if (item.Equals(GetLangStr("Resistance")))
            {
                return 2;
            }

            if (item.Equals(GetLangStr("RTD")))
            {
                return 3;
            }

            if (item.Equals(GetLangStr("Thermistor")))
            {
                return 4;
            }

            if (item.Equals(GetLangStr("TC")))
            {
                return 100;
            }

            if (item.Equals(GetLangStr("Switch")))
            {
                return 101;
            }

            if (item.Equals(GetLangStr("SPRT")))
            {
                return 102;
            }

            if (item.Equals(GetLangStr("VoltageTransmitter")))
            {
                return 103;
            }

            if (item.Equals(GetLangStr("CurrentTransmitter")))
            {
                return 104;
            }

            if (item.Equals(GetLangStr("Standard TC")))
            {
                return 105;
            }

            if (item.Equals(GetLangStr("Custom RTD")))
            {
                return 106;
            }

            if (item.Equals(GetLangStr("StandardResistance")))
            {
                return 110;
            } 

            // Unmatched text returns 0, the same code as "Voltage", so a caller cannot tell an
            // unknown label from a voltage one.
            return (byte)0;
        }
        /// <summary>
        /// 将范围转成字符串
        /// </summary>
        /// <param name="func"></param>
        /// <param name="Range"></param>
        /// <param name="lable"></param>
        /// <returns></returns>
        public static string EnumToStringRangeIfNotAuto(byte func, byte Range, string lable)
        {
            // Returns range text for a function code and range code. Function 0 is voltage and 1
            // is current, each with four ranges. Function 2 is resistance with seven. Function 3
            // is RTD with 21 ranges, from Pt100(385) to 1000Ω. Function 100 is thermocouple with
            // 16 types. An unknown range code under a known function gives "". For example, func 3
            // with Range 8 gives "Pt100(391)".
            switch (func)
            {
                case 0:
                    {
                        switch (Range)
                        {
                            case 0:
                                return "(-100～100)mV";
                            case 1:
                                return "(-1～1)V";
                            case 2:
                                return "(-10～10)V";
                            case 3:
                                return "(-50～50)V";
                            default:
                                return "";

                        }
                    }
                    break;
                case 1:
                    {
                        switch (Range)
                        {
                            case 0:
                                return "(-100～100)uA";
                            case 1:
                                return "(-1～1)mA";
                            case 2:
                                return "(-10～10)mA";
                            case 3:
                                return "(-100～100)mA";
                            default:
                                return "";
                        }
                    }
                    break;
                case 2:
                    {
                        switch (Range)
                        {
                            case 0:
                                return "100Ω";
                            case 1:
                                return "1KΩ";
                            case 2:
                                return "10KΩ";
                            case 3:
                                return "100KΩ";
                            case 4:
                                return "1MΩ";
                            case 5:
                                return "10MΩ";
                            case 6:
                                return "100MΩ";
                            default:
                                return "";
                        }

                    }
                    break;
                case 3:
                    {
                        switch (Range)
                        {
                            case 0:
                                return "Pt100(385)";
                            case 1:
                                return "Pt25(385)";
                            case 2:
                                return "Pt10(385)";
                            case 3:
                                return "Pt50(385)";
                            case 4:
                                return "Pt200(385)";
                            case 5:
                                return "Pt400(385)";
                            case 6:
                                return "Pt500(385)";
                            case 7:
                                return "Pt1000(385)";
                            case 8:
                                return "Pt100(391)";
                            case 9:
                                return "Pt100(3916)";
                            case 10:
                                return "Pt100(3926)";
                            case 11:
                                return "Cu100(428)";
                            case 12:
                                return "Cu50(428)";
                            case 13:
                                return "Cu10(427)";
                            case 14:
                                return "Ni100(617)";
                            case 15:
                                return "Ni100(618)";
                            case 16:
                                return "Ni120(672)";
                            case 17:
                                return "Ni1000";
                            case 18:
                                return "100Ω";
                            case 19:
                                return "400Ω";
                            case 20:
                                return "1000Ω";
                            default:
                                return "";
                        }
                    }
                    break;
                case 100:
                    {
                        switch (Range)
                        {
                            case 0:
                                return "S";
                            case 1:
                                return "R";
                            case 2:
                                return "B";
                            case 3:
                                return "K";
                            case 4:
                                return "N";
                            case 5:
                                return "E";
                            case 6:
                                return "J";
                            case 7:
                                return "T";
                            case 8:
                                return "C";
                            case 9:
                                return "D";
                            case 10:
                                return "G";
                            case 11:
                                return "L";
                            case 12:
                                return "U";
                            case 13:
                                return "LR";
                            case 14:
                                return "A";
                            case 15:
                                return "mV";
                            default:
                                return "";
                        }

                    }
                    break;
                // For function 105 the range code is ignored and the caller's lable text is
                // returned unchanged.
                case 105:
                    {
                        return lable;
                    }
                    break;
                // Any other function, thermistor code 4 included, gives an empty string here.
                default:
                    return "";
            }
            return "";
        }

        /// <summary>
        /// Returns its argument unchanged, so every function label in this class is the English key
        /// exactly as written in the calls.
        /// </summary>
        public static string GetLangStr(string str)
        {
            return str;
        }
        /// <summary>
        /// 根据新模块的传感器的设置改变单通道界面
        /// </summary>
        /// <param name="channelConfigs"></param>
        public void AddChannelHorControls(List<DIFunctionChannelConfig> channelConfigs, ref Dictionary<string, List<int>> dic)
        {
            // For DI configs the model is keyed by Name, shows Label as its label, and builds its
            // function and range text from ElectricalFunctionType and the config's range settings.
            // The color logic is the same as in the LogII overload.
            foreach (DIFunctionChannelConfig channelConfig in channelConfigs)
            {
                ChannelHorControlModel model = new ChannelHorControlModel()
                {
                    MeterT02 = this.T02Meter,
                    ChannelName = channelConfig.Name,
                    IsShow = true,
                };
                SolidColorBrush brush1 = GetBrush(Random);
                // The stored RGB list for Name overrides the random brush; its first three entries
                // are read as red, green and blue.
                if (dic.ContainsKey(channelConfig.Name))
                {
                    brush1 = new SolidColorBrush(Color.FromRgb((byte)dic[channelConfig.Name][0],
                                        (byte)dic[channelConfig.Name][1], (byte)dic[channelConfig.Name][2]));

                }

                model.ChannelColor = brush1;
                model.Color = model.ChannelColor.Color;
                model.LableTxt = channelConfig.Label;
                model.FuncTxt = EnumToStringElectricalFunctionType(channelConfig.ElectricalFunctionType);
                // EnumToStringRange takes the whole config because it needs IsAutoRange and, for
                // function 105, the config's runtime type.
                model.RangeTxt = EnumToStringRange(channelConfig);

                ModelList.Add(model);
                // The dictionary gets the color only when Name is new, so a DI channel keeps its
                // first color across later add calls.
                if (!dic.ContainsKey(channelConfig.Name))
                {
                    dic.Add(channelConfig.Name, new List<int>() { brush1.Color.R, brush1.Color.G, brush1.Color.B });
                }
            }
        }
        /// <summary>
        /// 根据新模块的传感器的设置改变单通道界面
        /// </summary>
        /// <param name="channelConfigs"></param>
        public void RemoveChannelHorControls(List<DIFunctionChannelConfig> channelConfigs)
        {
            // Removes the models whose ChannelName equals a config's Name, collecting matches
            // first and deleting them afterward.
            List<ChannelHorControlModel> deleteModels = new List<ChannelHorControlModel>();
            foreach (var item in channelConfigs)
            {
                // A model whose ChannelName is null would throw NullReferenceException from Equals
                // here.
                var model = ModelList.FirstOrDefault(t => t.ChannelName.Equals(item.Name));
                if (model != null)
                {
                    deleteModels.Add(model);
                }
            }
            foreach (var item in deleteModels)
            {
                ModelList.Remove(item);
            }
        }
        /// <summary>
        /// 根据模块内部的传感器设置界面设置
        /// 传感器改变会影响指通道界面的文字及颜色
        /// </summary>
        /// <param name="channelConfigs"></param>
        public void UpdateChannelHorControls(List<DIFunctionChannelConfig> channelConfigs)
        {
            // Refreshes the label, function and range text of each DI channel already in
            // ModelList, so sensor changes appear without rebuilding the model. Color and
            // visibility stay as they were.
            List<ChannelHorControlModel> updateModels = new List<ChannelHorControlModel>();
            foreach (var item in channelConfigs)
            {
                var model = ModelList.FirstOrDefault(t => t.ChannelName.Equals(item.Name));
                if (model != null)
                {
                    model.LableTxt = item.Label;
                    model.FuncTxt = EnumToStringElectricalFunctionType(item.ElectricalFunctionType);
                    model.RangeTxt = EnumToStringRange(item);
                }
            }
        }

        /// <summary>
        /// 将通道范围转换成汉字描述
        /// </summary>
        /// <param name="config">单通道</param>
        /// <returns></returns>
        public static string EnumToStringRange(DIFunctionChannelConfig config)
        {
            // Auto-range configs always get the fixed auto-range text, whatever their function or
            // range code.
            if (config.IsAutoRange)
            {
                return "自动量程";
            }
            else
            {
                byte function = config.ElectricalFunctionType;
                byte range = config.Range;
                // The codes mostly match EnumToStringRangeIfNotAuto, but the voltage, thermistor
                // and 105 branches behave differently, as noted below.
                switch (function)
                {
                    case 0:
                        {
                            switch (range)
                            {
                                // For voltage, code 3 is the millivolt range and codes 0 to 2 are
                                // the volt ranges. EnumToStringRangeIfNotAuto maps code 0 to
                                // millivolts.
                                case 3:
                                    return "(-100～100)mV";
                                case 0:
                                    return "(-1～1)V";
                                case 1:
                                    return "(-10～10)V";
                                case 2:
                                    return "(-50～50)V";
                                default:
                                    return "";

                            }
                        }
                        break;
                    case 1:
                        {
                            switch (range)
                            {
                                case 0:
                                    return "(-100～100)uA";
                                case 1:
                                    return "(-1～1)mA";
                                case 2:
                                    return "(-10～10)mA";
                                case 3:
                                    return "(-100～100)mA";
                                default:
                                    return "";
                            }
                        }
                        break;
                    case 2:
                        {
                            switch (range)
                            {
                                case 0:
                                    return "100Ω";
                                case 1:
                                    return "1KΩ";
                                case 2:
                                    return "10KΩ";
                                case 3:
                                    return "100KΩ";
                                case 4:
                                    return "1MΩ";
                                case 5:
                                    return "10MΩ";
                                case 6:
                                    return "100MΩ";
                                default:
                                    return "";
                            }

                        }
                        break;
                    case 3:
                        {
                            switch (range)
                            {
                                case 0:
                                    return "Pt100(385)";
                                case 1:
                                    return "Pt25(385)";
                                case 2:
                                    return "Pt10(385)";
                                case 3:
                                    return "Pt50(385)";
                                case 4:
                                    return "Pt200(385)";
                                case 5:
                                    return "Pt400(385)";
                                case 6:
                                    return "Pt500(385)";
                                case 7:
                                    return "Pt1000(385)";
                                case 8:
                                    return "Pt100(391)";
                                case 9:
                                    return "Pt100(3916)";
                                case 10:
                                    return "Pt100(3926)";
                                case 11:
                                    return "Cu100(428)";
                                case 12:
                                    return "Cu50(428)";
                                case 13:
                                    return "Cu10(427)";
                                case 14:
                                    return "Ni100(617)";
                                case 15:
                                    return "Ni100(618)";
                                case 16:
                                    return "Ni120(672)";
                                case 17:
                                    return "Ni1000";
                                case 18:
                                    return "100Ω";
                                case 19:
                                    return "400Ω";
                                case 20:
                                    return "1000Ω";
                                default:
                                    return "";
                            }
                        }
                        break;
                    case 4:
                        {
                            // For thermistor, code 18 is 100Ω and 19 is 400Ω. Every other code,
                            // including 0, falls to the default "1000Ω" and not to an empty
                            // string.
                            switch (range)
                            {
                                case 18:
                                    return "100Ω";
                                case 19:
                                    return "400Ω";
                                default:
                                    return "1000Ω";
                            }

                        }
                        break;
                    case 100:
                        {
                            switch (range)
                            {
                                case 0:
                                    return "S";
                                case 1:
                                    return "R";
                                case 2:
                                    return "B";
                                case 3:
                                    return "K";
                                case 4:
                                    return "N";
                                case 5:
                                    return "E";
                                case 6:
                                    return "J";
                                case 7:
                                    return "T";
                                case 8:
                                    return "C";
                                case 9:
                                    return "D";
                                case 10:
                                    return "G";
                                case 11:
                                    return "L";
                                case 12:
                                    return "U";
                                case 13:
                                    return "LR";
                                case 14:
                                    return "A";
                                case 15:
                                    return "mV";
                                default:
                                    return "";
                            }

                        }
                        break;
                    case 105:
                        {
                            // Function 105 shows the sensor name only when the object is a
                            // DIFunctionTemperatureChannelConfig; any other config type gives "".
                            if (config is DIFunctionTemperatureChannelConfig)
                            {
                                return ((DIFunctionTemperatureChannelConfig)config).SensorName;
                            }
                            else
                            {
                                return "";
                            }
                        }
                        break;
                    // Unknown function codes give an empty range string.
                    default:
                        return "";
                }
            }
        }
    }
}
