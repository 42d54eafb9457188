/*
 * Extends Gauge with a list of module descriptions and derives a working flag from them. Assigning
 * the list points each module without a host back at this gauge. SetMeterControl stores the given
 * meter control in MeterControl only when it is one of seven specific meter types; a meter of any
 * other type leaves MeterControl unchanged.
 */
using System.Collections.Generic;
using BrareLia.Model;

namespace BrareLia.BizLogic
{
    public class GaugeWithMultiModule : Gauge
    {
        List<SingleModuleInformation> deviceModules;
        public bool IsLogging { get; set; }
        public List<SingleModuleInformation> DeviceModules
        {
            get
            {
                return deviceModules;
            }
            // Only entries whose HostInfo is still null get this gauge as host; entries already
            // tied to a host keep it. The list must be non-null, because value.Count is read
            // before the field is stored.
            set
            {
                for (int i = 0; i < value.Count; i++)
                {
                    if (value[i].HostInfo == null)
                    {
                        value[i].HostInfo = this;
                    }
                }
                deviceModules = value;
            }
        }
        public bool IsWorking
        {
            get
            {
                // True when at least one module reports IsWorking; a null or empty list gives
                // false. For example, modules with flags false, true, false give true.
                if (DeviceModules == null || DeviceModules.Count == 0) return false;
                bool result = false;
                foreach (var item in DeviceModules)
                {
                    if (item.IsWorking)
                    {
                        result = true;
                    }
                }
                return result;
            }

        }
        public GaugeWithMultiModule(): base()
        { 
            
        }
        #region Override

        /// <summary>
        /// Each is/as pair only narrows the same object; a meter that matches none of the seven
        /// types is ignored.
        /// </summary>
        public override void SetMeterControl(BrareLia.Module.UcMeterBase meter)
        {
            if (meter is BrareLia.Module.UcMeterHPC)
            {
                this.MeterControl = meter as BrareLia.Module.UcMeterHPC;
            }
            else if (meter is BrareLia.Module.UcMeterMPC2)
            {
                this.MeterControl = meter as BrareLia.Module.UcMeterMPC2;
            }
            else if (meter is BrareLia.Module.T01Meter)
            {
                this.MeterControl = meter as BrareLia.Module.T01Meter;
            }
            else if (meter is BrareLia.Module.T02Meter)
            {
                this.MeterControl = meter as BrareLia.Module.T02Meter;
            }
            else if (meter is BrareLia.Module.RTCMeter)
            {
                this.MeterControl = meter as BrareLia.Module.RTCMeter;
            }
            else if (meter is BrareLia.Module.PCBMeter)
            {
                this.MeterControl = meter as BrareLia.Module.PCBMeter;
            }
            else if (meter is BrareLia.Module.UTCMeter)
            {
                this.MeterControl = meter as BrareLia.Module.UTCMeter;
            }
        }
        #endregion
    }
}
