/*
 * A user control of channel check boxes for one gauge. The constructor localizes the labels and
 * preselects defaults from the gauge type and the device's online state, seeding SelectChannel to
 * match. Pressing Ok syncs SelectChannel with every check box, passes it to SelectChannelChange,
 * and collapses the control. The close button collapses it without reporting anything.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Selbera.Comm.Devices;
using Selbera.Comm.Data.Common;

namespace BrareLia.BizLogic
{
    public partial class UcChannel : UserControl
    {
      

        /// <summary>
        /// Set by the host to receive the selection. The Ok handler passes the SelectChannel list
        /// object itself, so the control's later edits are visible through that same reference.
        /// </summary>
        public Action<List<LogIIChannelType>> SelectChannelChange { get; set; }
        /// <summary>
        /// Contains each selected channel type at most once, because Ok checks Contains before
        /// every Add. Order follows insertion: constructor defaults first, then newly checked types
        /// in the handler's order.
        /// </summary>
        public List<LogIIChannelType> SelectChannel = new List<LogIIChannelType>();
        public UcChannel(BrareLia.Model.Gauge gauge)
        {
            InitializeComponent();

            // Each label joins localized resource text with a suffix, e.g. the pressure string
            // plus "_A" for EPMA.
            ATM.Text = LangService.Resources["ChartView_Pressure"] + "_" + LangService.Resources["AtmP"];
            TEMP.Text = LangService.Resources["ChartView_Temperature"] + "_" + LangService.Resources["AtmT"];
            EPMA.Text  =LangService.Resources["ChartView_Pressure"]+ "_A";
            EPMB.Text = LangService.Resources["ChartView_Pressure"] + "_B";
            EPMA_B.Text = LangService.Resources["ChartView_Pressure"] + "_Diff";
            // The ?? "" guard appears only on these two labels. In the concatenated labels, a null
            // resource string already contributes an empty string.
            ACM.Text = LangService.Resources["ChartView_ACM"]??"";
            EM_ELEC.Text = LangService.Resources["ChartView_Electric"] ?? "";
            TCA.Text = LangService.Resources["ChartView_Temperature"] + "_TC";
            RTDA.Text = LangService.Resources["ChartView_Temperature"] + "_RTD";
            button_Ok.Text = LangService.Resources["Ok"];
            labTag.Text = LangService.Resources["Channel"];
            // A "ConST326-F" gauge hides six boxes and preselects only EM_ELEC. TCA and RTDA stay
            // visible for every gauge type.
            if (gauge.GaugeType == "ConST326-F")
            {
                ATM.Visible = false;
                TEMP.Visible = false;
                EPMA.Visible = false;
                EPMB.Visible = false;
                EPMA_B.Visible = false;
                ACM.Visible = false;
                EM_ELEC.Checked = true;
                SelectChannel.Add(LogIIChannelType.EM_ELEC);
            }
            else
            {

                // For any other gauge, MachineInstance must be a DPC2Machine whose DeviceInstance
                // is a DPC2Base. Otherwise the `as` casts yield null and the call throws
                // NullReferenceException.
                var task2 = ((gauge.MachineInstance as BrareLia.IOComm.DPC2Machine).DeviceInstance as DPC2Base).GetBMPOnlineState();
                // When online, ATM and TEMP are preselected. Otherwise they are hidden and EM_ELEC
                // is preselected instead.
                if (task2.Result == OnOFFLineState.ONLINE)
                {
                    ATM.Checked = true;
                    TEMP.Checked = true;
                    SelectChannel.Add(LogIIChannelType.ATM);
                    SelectChannel.Add(LogIIChannelType.TEMP);
                }
                else
                {
                    ATM.Visible = false;
                    TEMP.Visible = false;
                    EM_ELEC.Checked = true;
                    SelectChannel.Add(LogIIChannelType.EM_ELEC);
                }
            }

           

           
        }

        private void btnShowAll_Click(object sender, EventArgs e)
        {

        }

        private void btnHideAll_Click(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Setting Width to 0 collapses the control without disposing it. SelectChannel keeps its
        /// contents and SelectChannelChange is not called.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Width = 0;
        }

        /// <summary>
        /// Walks all nine boxes, adding the type of each checked box and removing the type of each
        /// unchecked one, so the list mirrors the boxes. Hidden boxes still count through their
        /// Checked state. Example: online list [ATM, TEMP], user unchecks TEMP and checks TCA,
        /// giving [ATM, TCA].
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (ATM.Checked)
            {
                if (!SelectChannel.Contains( LogIIChannelType.ATM)) SelectChannel.Add(LogIIChannelType.ATM);
            }
            else
            {
                if (SelectChannel.Contains(LogIIChannelType.ATM)) SelectChannel.Remove(LogIIChannelType.ATM);
            }
            if (EPMA.Checked)
            {
                if (!SelectChannel.Contains(LogIIChannelType.EPMA)) SelectChannel.Add(LogIIChannelType.EPMA);
            }
            else
            {
                if (SelectChannel.Contains(LogIIChannelType.EPMA)) SelectChannel.Remove(LogIIChannelType.EPMA);
            }
            if (EPMB.Checked)
            {
                if (!SelectChannel.Contains(LogIIChannelType.EPMB)) SelectChannel.Add(LogIIChannelType.EPMB);
            }
            else
            {
                if (SelectChannel.Contains(LogIIChannelType.EPMB)) SelectChannel.Remove(LogIIChannelType.EPMB);
            }
            if (EPMA_B.Checked)
            {
                // The EPMA_B box corresponds to the DPM channel type rather than a type of the
                // same name.
                if (!SelectChannel.Contains(LogIIChannelType.DPM)) SelectChannel.Add(LogIIChannelType.DPM);
            }
            else
            {
                if (SelectChannel.Contains(LogIIChannelType.DPM)) SelectChannel.Remove(LogIIChannelType.DPM);
            }
            if (EM_ELEC.Checked)
            {
                if (!SelectChannel.Contains(LogIIChannelType.EM_ELEC)) SelectChannel.Add(LogIIChannelType.EM_ELEC);
            }
            else
            {
                if (SelectChannel.Contains(LogIIChannelType.EM_ELEC)) SelectChannel.Remove(LogIIChannelType.EM_ELEC);
            }
            if (ACM.Checked)
            {
                if (!SelectChannel.Contains(LogIIChannelType.ACM)) SelectChannel.Add(LogIIChannelType.ACM);
            }
            else
            {
                if (SelectChannel.Contains(LogIIChannelType.ACM)) SelectChannel.Remove(LogIIChannelType.ACM);
            }
            if (TEMP.Checked)
            {
                if (!SelectChannel.Contains(LogIIChannelType.TEMP)) SelectChannel.Add(LogIIChannelType.TEMP);
            }
            else
            {
                if (SelectChannel.Contains(LogIIChannelType.TEMP)) SelectChannel.Remove(LogIIChannelType.TEMP);
            }
            if (TCA.Checked)
            {
                if (!SelectChannel.Contains(LogIIChannelType.TCA)) SelectChannel.Add(LogIIChannelType.TCA);
            }
            else
            {
                if (SelectChannel.Contains(LogIIChannelType.TCA)) SelectChannel.Remove(LogIIChannelType.TCA);
            }
            if (RTDA.Checked)
            {
                if (!SelectChannel.Contains(LogIIChannelType.RTDA)) SelectChannel.Add(LogIIChannelType.RTDA);
            }
            else
            {
                if (SelectChannel.Contains(LogIIChannelType.RTDA)) SelectChannel.Remove(LogIIChannelType.RTDA);
            }
            // The callback is optional; without a handler the selection is only kept in
            // SelectChannel.
            if (SelectChannelChange != null)
            {
                SelectChannelChange(SelectChannel);
            }
            // Collapses the control just like the close button, but only after the selection has
            // been reported.
            this.Width = 0;
            
        }
    }
}
