/*
 * Shows every stored engineering pressure unit as a tile in a flow panel, with a blank tile at the
 * end for adding a new unit. Loading reads the units from EngineeringUnitDAO. Each tile's ExClick
 * goes to one handler, which either opens frmUnitEditor or deletes the unit after a confirmation
 * and an in-use check against the main form. After an edit or delete, the blank tile is checked
 * again, so a blank that was filled in gets a fresh successor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.DataAccess;

namespace BrareLia.Forms
{
    public class frmEngineeringUnit : Form
    {
        public delegate void DelayLoadDelegate();
        /// <summary>
        /// Used only to ask whether a unit is still referenced before it may be deleted.
        /// </summary>
        private MainForm parentForm;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Set at the end of InitData. Until then FormClosing cancels any close, so the form cannot
        /// shut while tiles are still being built.
        /// </summary>
        private bool loadFlag = false;
        private IContainer components = null;

        /// <summary>
        /// frmEngineeringUnit构造方法
        /// </summary>
        /// <param name="mainForm">主窗体句柄</param>
        public frmEngineeringUnit(MainForm mainForm)
        {
            InitializeComponent();

            this.parentForm = mainForm;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            List<LogIIPressureUnit> lPressureUnit = EngineeringUnitDAO.Instance.GetAllEngineeringPressureUnits();

            foreach (LogIIPressureUnit unit in lPressureUnit)
            {
                UcPressureUnit uc = new UcPressureUnit(true);
                uc.Unit = unit;
                uc.ExClick += new ExClickHandler(ucPressureUnit_ExClick);
                this.flowLayoutPanel1.Controls.Add(uc);
            }
            // Called after the loop so the blank tile sits after all stored units.
            NewPressureUnitControl();
            this.loadFlag = true;
        }

        /// <summary>
        /// 单位用户控件单击处理
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="isClosed">是否删除按钮</param>
        private void ucPressureUnit_ExClick(object sender, bool isClosed)
        {
            UcPressureUnit uc = sender as UcPressureUnit;

            if (!isClosed)
            {
                // For the blank tile uc.Unit is null, so the editor opens in create mode, and on
                // OK the returned unit fills this tile.
                frmUnitEditor frm = new frmUnitEditor(uc.Unit);
                if (frm.ShowDialog() != DialogResult.OK) return;
                uc.Unit = frm.PressureUnit;
                // The tile just edited may have been the blank one, so check whether a new blank
                // is needed.
                NewPressureUnitControl();
            }
            else
            {
                if (MyMessageBox.ShowMsgBox(LangService.Resources["UnitDeletePrompt"], LangService.Resources["Info"]) == DialogResult.No) return;

                // A unit the main form still uses is kept, and the DAO is never asked to delete
                // it.
                if (parentForm.IsUsingThePressureUnit(uc.Unit.Name))
                {
                    MessageBox.Show(LangService.Resources["ForbidDeleteUnit"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    if (EngineeringUnitDAO.Instance.Delete(uc.Unit.Name))
                    {
                        // The tile is removed only when the DAO reports that the delete succeeded;
                        // otherwise the panel is left unchanged.
                        this.flowLayoutPanel1.Controls.Remove(uc);
                        NewPressureUnitControl();
                    }
                }
            }
        }

        /// <summary>
        /// 新压力单元
        /// </summary>
        private void NewPressureUnitControl()
        {
            // Expects every control in the panel to be a UcPressureUnit. A tile whose Unit is null
            // counts as the existing blank, and one blank stops another from being added.
            bool isCanNew = true;
            foreach (UcPressureUnit ucPressureUnit in this.flowLayoutPanel1.Controls)
            {
                if (ucPressureUnit.Unit == null)
                {
                    isCanNew = false;
                    break;
                }
            }
            if (isCanNew)
            {
                UcPressureUnit uc = new UcPressureUnit(true);
                uc.ExClick += new ExClickHandler(ucPressureUnit_ExClick);
                this.flowLayoutPanel1.Controls.Add(uc);
            }
        }

        /// <summary>
        /// 加载窗体
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">窗体加载事件</param>
        private void frmPressureUnit_Load(object sender, EventArgs e)
        {
            this.InitData();
        }

        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">窗体关闭事件</param>
        private void frmPressureUnit_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!loadFlag) e.Cancel = true;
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
        /// Wires Load to InitData and FormClosing to the loadFlag guard; the layout and texts come
        /// from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmEngineeringUnit));
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // frmEngineeringUnit
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(223, 233, 245);
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "frmEngineeringUnit";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.frmPressureUnit_FormClosing);
            this.Load += new EventHandler(this.frmPressureUnit_Load);
            this.ResumeLayout(false);
        }
    }
}
