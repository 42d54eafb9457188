/*
 * Embeds the WPF channel list in a WinForms panel and adds buttons that show or hide every channel
 * and open the meter's helper. The two-argument constructor builds the layout, creates the
 * container from the given random source and meter, and hosts it in panel3. The show and hide
 * handlers walk the container's ModelList and call SetShowOrNot on each row. That call updates the
 * row and, when the row has a meter, its chart line.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using BrareLia.Module;

namespace BrareLia.Controls
{
    /// <summary>
    /// T02左侧配置面板
    /// </summary>
    public class ChannelPanel : UserControl
    {
        private Panel panel1;
        private Label label1;
        private Panel panel2;
        private Button btnHideAll;
        private Button btnShowAll;
        private Panel panel3;
        private Button button1;

        /// <summary>
        /// LogII航插液晶界面的单通道集合容器
        /// </summary>
        public ChannelHorControlContainer ChannelHorControlContainer { get; set; }

        private IContainer components = null;

        /// <summary>
        /// Builds no child controls and leaves ChannelHorControlContainer null.
        /// </summary>
        public ChannelPanel()
        {
        }

        /// <summary>
        /// 左侧控制界面拼装
        /// </summary>
        /// <param name="random"></param>
        /// <param name="t02Meter"></param>
        public ChannelPanel(Random random,T02Meter t02Meter)
        {
            // Must run first so panel3 exists before the WPF container is hosted in it, through an
            // ElementHost that fills it.
            InitializeComponent();
            this.ChannelHorControlContainer = new ChannelHorControlContainer(random, t02Meter);
            // ElementHost is the WinForms control that can hold a WPF element, so the container is
            // placed through it.
            ElementHost host = new ElementHost();
            host.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Controls.Add(host);
            host.Child = this.ChannelHorControlContainer;
        }

        /// <summary>
        /// Each row calls the meter once. ModelList must not change during the loop, or the
        /// enumeration throws.
        /// </summary>
        private void BtnShowAll_Click(object sender, EventArgs e)
        {
            foreach (var channel in ChannelHorControlContainer.ModelList)
            {
                channel.SetShowOrNot(true);//展示通道
            }
        }

        /// <summary>
        /// Passing false switches each row to the closed-eye icon and, when a meter is set, hides
        /// its line.
        /// </summary>
        private void BtnHideAll_Click(object sender, EventArgs e)
        {
            foreach (var channel in ChannelHorControlContainer.ModelList)
            {
                channel.SetShowOrNot(false);//隐藏通道
            }
        }

        private void ExButton1_Click(object sender, EventArgs e)
        {
            // Sender and event arguments are null, so the handler cannot rely on them.
            ChannelHorControlContainer.T02Meter.btnHelper_Click(null, null);//数据分析帮助器
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Resource values are applied before the explicit colours and images in each block, so
        /// those settings take precedence over the resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChannelPanel));
            this.panel1 = new Panel();
            this.button1 = new Button();
            this.label1 = new Label();
            this.panel2 = new Panel();
            this.btnHideAll = new Button();
            this.btnShowAll = new Button();
            this.panel3 = new Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Name = "panel1";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackColor = Color.Transparent;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.Image = BrareLia.Properties.Resources.delete_small;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.ExButton1_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = Color.FromArgb(220, 120, 0);
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.btnHideAll);
            this.panel2.Controls.Add(this.btnShowAll);
            this.panel2.Name = "panel2";
            // 
            // btnHideAll
            // 
            resources.ApplyResources(this.btnHideAll, "btnHideAll");
            this.btnHideAll.BackColor = Color.Transparent;
            this.btnHideAll.Name = "btnHideAll";
            this.btnHideAll.UseVisualStyleBackColor = false;
            this.btnHideAll.Click += new EventHandler(this.BtnHideAll_Click);
            // 
            // btnShowAll
            // 
            resources.ApplyResources(this.btnShowAll, "btnShowAll");
            this.btnShowAll.BackColor = Color.Transparent;
            this.btnShowAll.Name = "btnShowAll";
            this.btnShowAll.UseVisualStyleBackColor = false;
            this.btnShowAll.Click += new EventHandler(this.BtnShowAll_Click);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // ChannelPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "ChannelPanel";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
