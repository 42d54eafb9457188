/*
 * Hosts a settings panel that a TimeAxisLineChart places inside its plotter's central grid, and
 * that opens and closes through the two-way bindable IsOpen property. Changing IsOpen drives the
 * Show or Hide visual state of the ccView element and then raises IsOpenChanged.
 * OnChartPlotterAttached adds the panel to the grid and aligns it to the right edge.
 * OnChartPlotterDetaching undoes that insertion and clears the stored chart.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Research.DynamicDataDisplay;
using System.Windows.Markup;
using Selbera.DynamicDataDisplay.Controls.Charts;
using Selbera.DynamicDataDisplay.Controls.Interfaces;

namespace Selbera.DynamicDataDisplay.Controls.ToolBars
{
    /// <summary>
    /// TimeAxisLineChartSettingFlyout.xaml 的交互逻辑
    /// </summary>
    public partial class TimeAxisLineChartSettingFlyout : UserControl, IChartPlotterElement
    {
        private ObjectAnimationUsingKeyFrames visibilityHiddenAnimation;

        public TimeAxisLineChartSettingFlyout()
        {
            InitializeComponent();
            this.Initialize();
        }

        private void Initialize()
        {
            // Binding to itself lets the XAML bind directly to IsOpen, HeaderTemplate and the
            // other properties of this control without a separate view model.
            this.DataContext = this;
            // A fixed width of 300, combined with the right alignment set on attach, gives a
            // 300-wide panel along the right side of the grid.
            this.Width = 300;

            visibilityHiddenAnimation = new ObjectAnimationUsingKeyFrames
            {
                FillBehavior = FillBehavior.Stop,
                AutoReverse = false,
                BeginTime = new TimeSpan(0, 0, 0, 0, 500)
            };
            visibilityHiddenAnimation.KeyFrames.Add(new DiscreteObjectKeyFrame(Visibility.Hidden));
        }

        #region IsOpen dependency property

        /// <summary>
        /// Gets or sets whether the flyout is open.
        /// </summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// DependencyProperty for the IsOpen property.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(TimeAxisLineChartSettingFlyout),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnIsOpenPropertyChanged));



        /// <summary>
        /// Raised after each IsOpen change, once the visual state transition has been started.
        /// </summary>
        public event EventHandler IsOpenChanged;

        /// <summary>
        /// Called when the value of the IsOpen DependencyProperty has changed
        /// see <see cref="IsOpenProperty"/>.
        /// </summary>
        private static void OnIsOpenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TimeAxisLineChartSettingFlyout sender = d as TimeAxisLineChartSettingFlyout;

            // Only a bool value moves the visual state, but IsOpenChanged is raised below either
            // way.
            if (e.NewValue != null && e.NewValue is bool)
            {
                bool isOpen = (bool)e.NewValue;

                // Opening makes ccView visible before the transition so the Show state can be
                // seen. Closing does not touch ccView.Visibility here, so hiding is left to
                // whatever the Hide state does.
                if (isOpen)
                {
                    sender.ccView.Visibility = Visibility.Visible; //显示之前先显示自己
                }

                // The final true asks VisualStateManager to play the state transitions instead of
                // jumping straight to the end state.
                VisualStateManager.GoToState(sender.ccView, isOpen ? "Show" : "Hide", true);
            }

            if (sender.IsOpenChanged != null)
            {
                sender.IsOpenChanged(sender, EventArgs.Empty);
            }
        }

       

        #endregion

        #region HeaderTemplateProperty

        /// <summary>
        /// Template for the panel header. It is registered without metadata, so it defaults to null
        /// and a change triggers no callback here.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(TimeAxisLineChartSettingFlyout));

        #endregion

        private TimeAxisLineChart _ChartPlotter;
        /// <summary>
        /// Exposed through the interface type. It is null before attachment and after detaching.
        /// </summary>
        public IChartPlotter ChartPlotter
        {
            get { return _ChartPlotter; }
        }

        public void OnChartPlotterAttached(IChartPlotter chartPlotter)
        {
            // The chart has to be a TimeAxisLineChart, since its plotter.CentralGrid is what hosts
            // the panel.
            var plotter = chartPlotter as TimeAxisLineChart;
            _ChartPlotter = plotter;
            plotter.plotter.CentralGrid.Children.Add(this);

            HorizontalAlignment = HorizontalAlignment.Right;
            VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

            // A ZIndex of 102 places the panel above any sibling in the same grid that has a lower
            // ZIndex.
            Panel.SetZIndex(this, 102);
        }

        public void OnChartPlotterDetaching(IChartPlotter chartPlotter)
        {
            var plotter = chartPlotter as TimeAxisLineChart;
            // The flyout is removed from the plotter's central grid and the reference is cleared.
            plotter.plotter.CentralGrid.Children.Remove(this);
            _ChartPlotter = null;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.MessageBox.Show("1");
        }
    }
}
