namespace BrareLia.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrareLia.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Bitmap _01
        {
            get
            {
                object obj = ResourceManager.GetObject("_01", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap _02
        {
            get
            {
                object obj = ResourceManager.GetObject("_02", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap _03
        {
            get
            {
                object obj = ResourceManager.GetObject("_03", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap _4
        {
            get
            {
                object obj = ResourceManager.GetObject("_4", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap _5
        {
            get
            {
                object obj = ResourceManager.GetObject("_5", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap _660
        {
            get
            {
                object obj = ResourceManager.GetObject("_660", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap A
        {
            get
            {
                object obj = ResourceManager.GetObject("A", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap About
        {
            get
            {
                object obj = ResourceManager.GetObject("About", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap @add
        {
            get
            {
                object obj = ResourceManager.GetObject("add", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap add1
        {
            get
            {
                object obj = ResourceManager.GetObject("add1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Alert
        {
            get
            {
                object obj = ResourceManager.GetObject("Alert", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap All
        {
            get
            {
                object obj = ResourceManager.GetObject("All", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap All60
        {
            get
            {
                object obj = ResourceManager.GetObject("All60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap applications
        {
            get
            {
                object obj = ResourceManager.GetObject("applications", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap applications32
        {
            get
            {
                object obj = ResourceManager.GetObject("applications32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap applications60
        {
            get
            {
                object obj = ResourceManager.GetObject("applications60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap B
        {
            get
            {
                object obj = ResourceManager.GetObject("B", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap back
        {
            get
            {
                object obj = ResourceManager.GetObject("back", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ballgreen
        {
            get
            {
                object obj = ResourceManager.GetObject("ballgreen", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ballgreen16
        {
            get
            {
                object obj = ResourceManager.GetObject("ballgreen16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ballred
        {
            get
            {
                object obj = ResourceManager.GetObject("ballred", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ballred16
        {
            get
            {
                object obj = ResourceManager.GetObject("ballred16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap bgBule
        {
            get
            {
                object obj = ResourceManager.GetObject("bgBule", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap bgDarkBule
        {
            get
            {
                object obj = ResourceManager.GetObject("bgDarkBule", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string BLESupportDevice
        {
            get
            {
                return ResourceManager.GetString("BLESupportDevice", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap bluetooth
        {
            get
            {
                object obj = ResourceManager.GetObject("bluetooth", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap bookmark
        {
            get
            {
                object obj = ResourceManager.GetObject("bookmark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap C027
        {
            get
            {
                object obj = ResourceManager.GetObject("C027", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap cancel
        {
            get
            {
                object obj = ResourceManager.GetObject("cancel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap cancel64
        {
            get
            {
                object obj = ResourceManager.GetObject("cancel64", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string CollectTime
        {
            get
            {
                return ResourceManager.GetString("CollectTime", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap compress
        {
            get
            {
                object obj = ResourceManager.GetObject("compress", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap configure
        {
            get
            {
                object obj = ResourceManager.GetObject("configure", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap configure64
        {
            get
            {
                object obj = ResourceManager.GetObject("configure64", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap cut
        {
            get
            {
                object obj = ResourceManager.GetObject("cut", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap cut60
        {
            get
            {
                object obj = ResourceManager.GetObject("cut60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap database
        {
            get
            {
                object obj = ResourceManager.GetObject("database", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap del48
        {
            get
            {
                object obj = ResourceManager.GetObject("del48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap delete
        {
            get
            {
                object obj = ResourceManager.GetObject("delete", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap delete_small
        {
            get
            {
                object obj = ResourceManager.GetObject("delete_small", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string Delete_String
        {
            get
            {
                return ResourceManager.GetString("Delete_String", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Delete2
        {
            get
            {
                object obj = ResourceManager.GetObject("Delete2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DoubleArrow
        {
            get
            {
                object obj = ResourceManager.GetObject("DoubleArrow", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap down
        {
            get
            {
                object obj = ResourceManager.GetObject("down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DownArrow
        {
            get
            {
                object obj = ResourceManager.GetObject("DownArrow", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DPCEX_PGC
        {
            get
            {
                object obj = ResourceManager.GetObject("DPCEX_PGC", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DPCEX_PTR
        {
            get
            {
                object obj = ResourceManager.GetObject("DPCEX_PTR", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DPI
        {
            get
            {
                object obj = ResourceManager.GetObject("DPI", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Drop
        {
            get
            {
                object obj = ResourceManager.GetObject("Drop", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap edit60
        {
            get
            {
                object obj = ResourceManager.GetObject("edit60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap engineeringunit
        {
            get
            {
                object obj = ResourceManager.GetObject("engineeringunit", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap exitsystem
        {
            get
            {
                object obj = ResourceManager.GetObject("exitsystem", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap export
        {
            get
            {
                object obj = ResourceManager.GetObject("export", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap export32
        {
            get
            {
                object obj = ResourceManager.GetObject("export32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap export60
        {
            get
            {
                object obj = ResourceManager.GetObject("export60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string FastIntervalRange
        {
            get
            {
                return ResourceManager.GetString("FastIntervalRange", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap find32
        {
            get
            {
                object obj = ResourceManager.GetObject("find32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap folder
        {
            get
            {
                object obj = ResourceManager.GetObject("folder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Globalization1
        {
            get
            {
                object obj = ResourceManager.GetObject("Globalization1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap GoOn
        {
            get
            {
                object obj = ResourceManager.GetObject("GoOn", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Help
        {
            get
            {
                object obj = ResourceManager.GetObject("Help", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap help80
        {
            get
            {
                object obj = ResourceManager.GetObject("help80", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap I
        {
            get
            {
                object obj = ResourceManager.GetObject("I", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap icon
        {
            get
            {
                object obj = ResourceManager.GetObject("icon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap iDDT
        {
            get
            {
                object obj = ResourceManager.GetObject("iDDT", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap iDPC2
        {
            get
            {
                object obj = ResourceManager.GetObject("iDPC2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap iDPCEX
        {
            get
            {
                object obj = ResourceManager.GetObject("iDPCEX", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap import
        {
            get
            {
                object obj = ResourceManager.GetObject("import", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Install
        {
            get
            {
                object obj = ResourceManager.GetObject("Install", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap iPPI
        {
            get
            {
                object obj = ResourceManager.GetObject("iPPI", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap large_icons
        {
            get
            {
                object obj = ResourceManager.GetObject("large_icons", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap LeakStart
        {
            get
            {
                object obj = ResourceManager.GetObject("LeakStart", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap LeakStop
        {
            get
            {
                object obj = ResourceManager.GetObject("LeakStop", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap left
        {
            get
            {
                object obj = ResourceManager.GetObject("left", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap List60
        {
            get
            {
                object obj = ResourceManager.GetObject("List60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap loading
        {
            get
            {
                object obj = ResourceManager.GetObject("loading", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Logs
        {
            get
            {
                object obj = ResourceManager.GetObject("Logs", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Nodatatodisplay
        {
            get
            {
                object obj = ResourceManager.GetObject("Nodatatodisplay", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap OA
        {
            get
            {
                object obj = ResourceManager.GetObject("OA", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap OB
        {
            get
            {
                object obj = ResourceManager.GetObject("OB", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap OI
        {
            get
            {
                object obj = ResourceManager.GetObject("OI", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap P25
        {
            get
            {
                object obj = ResourceManager.GetObject("P25", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap permisson
        {
            get
            {
                object obj = ResourceManager.GetObject("permisson", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Powerpoint32x32
        {
            get
            {
                object obj = ResourceManager.GetObject("Powerpoint32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap printpreview32
        {
            get
            {
                object obj = ResourceManager.GetObject("printpreview32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap question2
        {
            get
            {
                object obj = ResourceManager.GetObject("question2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap redo60
        {
            get
            {
                object obj = ResourceManager.GetObject("redo60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap refresh
        {
            get
            {
                object obj = ResourceManager.GetObject("refresh", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap refresh16
        {
            get
            {
                object obj = ResourceManager.GetObject("refresh16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap saveas
        {
            get
            {
                object obj = ResourceManager.GetObject("saveas", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap scan60
        {
            get
            {
                object obj = ResourceManager.GetObject("scan60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap suspend
        {
            get
            {
                object obj = ResourceManager.GetObject("suspend", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap SystemLog
        {
            get
            {
                object obj = ResourceManager.GetObject("SystemLog", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap systemunit
        {
            get
            {
                object obj = ResourceManager.GetObject("systemunit", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ToolBox
        {
            get
            {
                object obj = ResourceManager.GetObject("ToolBox", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Top
        {
            get
            {
                object obj = ResourceManager.GetObject("Top", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Total60
        {
            get
            {
                object obj = ResourceManager.GetObject("Total60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap undo60
        {
            get
            {
                object obj = ResourceManager.GetObject("undo60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap unit28
        {
            get
            {
                object obj = ResourceManager.GetObject("unit28", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap unit32
        {
            get
            {
                object obj = ResourceManager.GetObject("unit32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap unit48
        {
            get
            {
                object obj = ResourceManager.GetObject("unit48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap unit60
        {
            get
            {
                object obj = ResourceManager.GetObject("unit60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap up
        {
            get
            {
                object obj = ResourceManager.GetObject("up", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap up1
        {
            get
            {
                object obj = ResourceManager.GetObject("up1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap UpArrow
        {
            get
            {
                object obj = ResourceManager.GetObject("UpArrow", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Update80
        {
            get
            {
                object obj = ResourceManager.GetObject("Update80", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap upload
        {
            get
            {
                object obj = ResourceManager.GetObject("upload", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap VG
        {
            get
            {
                object obj = ResourceManager.GetObject("VG", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap VG2
        {
            get
            {
                object obj = ResourceManager.GetObject("VG2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap VIRTUAL
        {
            get
            {
                object obj = ResourceManager.GetObject("VIRTUAL", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string VirtualMulti_MoreLimit
        {
            get
            {
                return ResourceManager.GetString("VirtualMulti_MoreLimit", resourceCulture);
            }
        }

        internal static string VirtualMulti_NoGauge
        {
            get
            {
                return ResourceManager.GetString("VirtualMulti_NoGauge", resourceCulture);
            }
        }

        internal static string VirtualMulti_NoSame
        {
            get
            {
                return ResourceManager.GetString("VirtualMulti_NoSame", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Warning
        {
            get
            {
                object obj = ResourceManager.GetObject("Warning", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap WhiteA
        {
            get
            {
                object obj = ResourceManager.GetObject("WhiteA", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap WhiteB
        {
            get
            {
                object obj = ResourceManager.GetObject("WhiteB", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap WhiteI
        {
            get
            {
                object obj = ResourceManager.GetObject("WhiteI", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap win10dpi
        {
            get
            {
                object obj = ResourceManager.GetObject("win10dpi", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap win10dpi_CT
        {
            get
            {
                object obj = ResourceManager.GetObject("win10dpi_CT", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap win10dpi_EN
        {
            get
            {
                object obj = ResourceManager.GetObject("win10dpi_EN", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap WMD
        {
            get
            {
                object obj = ResourceManager.GetObject("WMD", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Zero
        {
            get
            {
                object obj = ResourceManager.GetObject("Zero", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap zuhe
        {
            get
            {
                object obj = ResourceManager.GetObject("zuhe", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
