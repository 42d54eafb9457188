/*
 * View model for one channel row: it holds the channel's name, current value, label, function and
 * range text, colors, an eye icon and a shadow effect, and raises PropertyChanged on every setter
 * so bound views update. Select, UnSelect and SetShowOrNot, and the icon's mouse handler, change
 * this visible state and, when MeterT02 is set, tell the meter to show, hide or focus the line
 * with this ChannelName.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Selbera.Comm.Data.TAU;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using BrareLia.Module;

namespace BrareLia.Controls
{
    /// <summary>
    /// 单通道模型
    /// </summary>
    public class ChannelHorControlModel : INotifyPropertyChanged
    {
       /// <summary>
       /// May be null; every method that calls the meter checks for null first and otherwise only
       /// changes local state.
       /// </summary>
       public T02Meter MeterT02 { get; set; }

       private string _ChannelName;
        /// <summary>
        /// 通道名称
        /// </summary>
        public string ChannelName
        {
            get { return _ChannelName; }
            set { _ChannelName = value; OnPropertyChanged("ChannelName"); }
        }
        /// <summary>
        /// Shows "---" until UpdateCrrentValue gives it a reading.
        /// </summary>
        private string _ValueCurrent = "---";
        /// <summary>
        /// 通道当前值
        /// </summary>
        public string ValueCurrent
        {
            get { return _ValueCurrent; }
            set { _ValueCurrent = value; OnPropertyChanged("ValueCurrent"); }
        }
        /// <summary>
        /// 通道是否打开
        /// </summary>
        private bool _IsShow;
        public bool IsShow
        {
            get { return _IsShow; }
            // The setter always switches the icon: showImage for true and HideImage for false.
            // Change notification for IsShow is raised before the one for ImageSource. The
            // container sets IsShow to true when it creates the model, so flag and icon agree from
            // the start.
            set 
            { 
                _IsShow = value; 
                OnPropertyChanged("IsShow");
                if (IsShow)
                {
                    ImageSource = showImage;
                }
                else
                {
                    ImageSource = HideImage;
                }
            }
        }
        private string _LableTxt;
        /// <summary>
        /// 传感器标签
        /// </summary>
        public string LableTxt
        {
            get { return _LableTxt; }
            set { _LableTxt = value; OnPropertyChanged("LableTxt"); }
        }
        private string _FuncTxt;
        /// <summary>
        /// 传感器功能
        /// </summary>
        public string FuncTxt
        {
            get { return _FuncTxt; }
            set { _FuncTxt = value; OnPropertyChanged("FuncTxt"); }
        }
        private string _RangeTxt;
        /// <summary>
        /// 传感器量程
        /// </summary>
        public string RangeTxt
        {
            get { return _RangeTxt; }
            set { _RangeTxt = value; OnPropertyChanged("RangeTxt"); }
        }
        /// <summary>
        /// 折线图的画笔颜色
        /// </summary>
        private Color _Color = Colors.Orange;
        /// <summary>
        /// Starts as orange; the container replaces it with the channel brush's color. SetShowOrNot
        /// and Image_MouseDown pass it to the meter wrapped in a new brush.
        /// </summary>
        public Color Color
        {
            get { return _Color; }
            set
            {
                _Color = value;
                OnPropertyChanged("Color");
            }
        }
        private DropShadowBitmapEffect _Effect = null;
        public DropShadowBitmapEffect Effect
        {
            get
            {
                return _Effect;
            }
            set
            {
                _Effect = value;
                OnPropertyChanged("Effect");
            }
        }
        private SolidColorBrush _ChannelColor;
        /// <summary>
        /// 单通道颜色
        /// </summary>
        public SolidColorBrush ChannelColor
        {
            get
            {
                return _ChannelColor;
            }
            set
            {
                _ChannelColor = value;
                OnPropertyChanged("ChannelColor");
            }
        }
        /// <summary>
        /// Shared by every instance and loaded from relative URIs, so each row uses the same two
        /// icon objects.
        /// </summary>
        static BitmapImage showImage = new BitmapImage(new Uri("../../Resources/睁眼.png", UriKind.Relative));
        static BitmapImage HideImage = new BitmapImage(new Uri("../../Resources/闭眼.png", UriKind.Relative));
        /// <summary>
        /// Starts as the show icon even though _IsShow starts false; only assigning IsShow brings
        /// them into agreement.
        /// </summary>
        private BitmapImage _ImageSource = showImage;
        public BitmapImage ImageSource
        {
            get { return _ImageSource; }
            set { _ImageSource = value;OnPropertyChanged("ImageSource"); }
        }
        /// <summary>
        /// 事件通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        static DropShadowBitmapEffect myBlurEffect = new DropShadowBitmapEffect();
        /// <summary>
        /// Static field initializers run before this body, so the effect built on the field line is
        /// replaced here by a new one with softness 1 and shadow depth 5. All instances share this
        /// one effect.
        /// </summary>
        static ChannelHorControlModel()
        {
            myBlurEffect = new DropShadowBitmapEffect();
            myBlurEffect.Softness = 1d;
            myBlurEffect.ShadowDepth = 5d;
        }
        /// <summary>
        /// 设置通道显示或者不显示
        /// 某通道不显示时对应通道的值得重置工作也在此方法中
        /// </summary>
        /// <param name="isShow"></param>
        public void SetShowOrNot(bool isShow)
        {
            // Goes through the IsShow setter so the icon updates too. The meter is then called
            // with false as its last argument, while Image_MouseDown passes true.
            this.IsShow = isShow;
            if (MeterT02 != null)
            {
                MeterT02.SetLineShowWhereOrNot(ChannelName, IsShow,new SolidColorBrush(Color), false);
            }
        }
        public void UpdateCrrentValue(string value)
        {
            ValueCurrent = value;
        }
        public void Select()
        {
            // A hidden channel neither focuses its meter line nor gets the shadow, so selecting it
            // has no visible effect.
            if (IsShow)
            {
                if (MeterT02 != null)
                {
                    MeterT02.SetLineWhere(ChannelName);
                }
                Effect = myBlurEffect;
            }
        }
        /// <summary>
        /// Clears only the shadow effect. The meter is not called, so the line that was focused
        /// last is left as it is.
        /// </summary>
        public void UnSelect()
        {
            Effect = null;
        }
        private void Image_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Flips visibility and then tells the meter. When the channel becomes visible it also
            // focuses the line, as Select does but without the shadow.
            this.IsShow = !this.IsShow;
            if (MeterT02 != null)
            {
                    MeterT02.SetLineShowWhereOrNot(ChannelName, IsShow,new SolidColorBrush(Color),true);
                if (IsShow)
                {
                    MeterT02.SetLineWhere(ChannelName);
                }
            }
        }
      
        /// <summary>
        /// Same pattern as the container's notifier: the handler is copied to a local before the
        /// null check.
        /// </summary>
        private void OnPropertyChanged(string propertyName = "")
        {
            var handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
