/*
 * Shows a user-guide window whose buttons are turned into events for the chart toolbar.
 * Button_Click picks an action from the clicked button's Name. Most names raise one of the E*
 * events with this window as sender. bdrCollapsed and bdrExpanded instead toggle the toolbar's
 * IsToolBarExpanded flag, which needs ToolBar to have been assigned first. Expanding or collapsing
 * the expander resizes the window between 655 and 500 units high.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace Selbera.DynamicDataDisplay.Controls.ToolBars
{
    /// <summary>
    /// TimeAxisLineChartUserGuide.xaml 的交互逻辑
    /// </summary>
    public partial class TimeAxisLineChartUserGuide : Window
    {
        [DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();
        [DllImport("user32.dll")]
        public static extern IntPtr SetActiveWindow(IntPtr hwnd);

        /// <summary>
        /// Assigned from inside the assembly. If it is left null, a click on bdrCollapsed or
        /// bdrExpanded throws when setting IsToolBarExpanded.
        /// </summary>
        public TimeAxisLineChartToolBar ToolBar { get; internal set; }
        public TimeAxisLineChartUserGuide()
        {
            InitializeComponent();
        }


        
        public event RoutedEventHandler EFitScreenFull;
        public event RoutedEventHandler EFitScreenWidth;
        public event RoutedEventHandler EFitScreenHeight;
        public event RoutedEventHandler EImport;
        public event RoutedEventHandler EExport;
        public event RoutedEventHandler ECopyScreen;
        public event RoutedEventHandler ESaveImage;

        /// <summary>
        /// Each event gets fresh RoutedEventArgs tagged as Button.ClickEvent, so handlers see a
        /// click-like event whose sender is the window, not the button pressed.
        /// </summary>
        private static void InvokeRoutedEvent(RoutedEventHandler handler, object sender)
        {
            if (handler != null)
                handler(sender, new RoutedEventArgs { RoutedEvent = Button.ClickEvent });
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            this.Height = 655;
        }

        private void expander_Collapsed(object sender, RoutedEventArgs e)
        {
            this.Height = 500;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // Names match the button names declared in the XAML. A button whose name matches no
            // case does nothing.
            switch (btn.Name)
            {
                case "FullScreen":
                    InvokeRoutedEvent(this.EFitScreenFull, this);
                    break;
                case "FitScreenWidth":
                    InvokeRoutedEvent(this.EFitScreenWidth, this);
                    break;
                case "FitScreenHeight":
                    InvokeRoutedEvent(this.EFitScreenHeight, this);
                    break;
                case "Import":
                    InvokeRoutedEvent(this.EImport, this);
                    break;
                case "Export":
                    InvokeRoutedEvent(this.EExport, this);
                    break;
                case "CopyScreen":
                    InvokeRoutedEvent(this.ECopyScreen, this);
                    break;
                case "bdrCollapsed":
                    this.ToolBar.IsToolBarExpanded = true;
                    break;
                case "bdrExpanded":
                    this.ToolBar.IsToolBarExpanded = false ;
                    break;
                case "SaveImage":
                    InvokeRoutedEvent(this.ESaveImage, this);
                    break;
                case "Help":
                    break;
            }
        }
    }
}
