using System.Windows;
using System.Windows.Controls;

namespace BrareLia.Controls
{
    /// <summary>
    /// ChannelHorControl.xaml 의 상호 작용 논리
    /// </summary>
    public partial class ChannelHorControl : UserControl
    {
        /// <summary>
        /// Horizontal channel view. Its XAML holds only an empty Grid.
        /// </summary>
        public ChannelHorControl()
        {
            this.InitializeComponent();
        }
    }
}
