/*
 * Provides an attribute for attaching display text to enum members, together with a lookup that
 * falls back to the member name, and a converter that maps pressure-type letters or numeric codes
 * to PressureType.
 */
using System;
using System.Reflection;
using ProtoBuf;
using Selbera.Comm.Data.Common;

namespace Selbera.Comm.Devices.HPCTask
{
    public class EnumDescription : Attribute
    {
        public string Text;
        public EnumDescription(string text)
        {
            Text = text;
        }
        public static string GetEnumDescription(Enum en)
        {
            Type type = en.GetType();
            // The member is found by the enum's ToString text. An undefined value or a combination
            // of flags yields text that names no single member, so the array is empty and the
            // plain text is returned.
            MemberInfo[] memberInfos = type.GetMember(en.ToString());
            if (memberInfos != null && memberInfos.Length > 0)
            {
                object[] objAttrs = memberInfos[0].GetCustomAttributes(typeof(EnumDescription), false);
                if (objAttrs != null && objAttrs.Length > 0)
                {
                    return ((EnumDescription)objAttrs[0]).Text;
                }
            }
            return en.ToString();
        }
    }

    public class PressureTypeConverter
    {
        private static PressureTypeDict[] dicts = new PressureTypeDict[]{
            new PressureTypeDict(PressureType.G, "G", "0"),
            new PressureTypeDict(PressureType.A, "A", "1"),
            new PressureTypeDict(PressureType.D, "D", "2"),
            new PressureTypeDict(PressureType.S, "S", "3")
        };
        public static PressureType Convert(string value)
        {
            for (int i = 0; i < dicts.Length; i++)
			{
                // Matches either the letter or the digit code, case-sensitively: "A" and "1" both
                // give PressureType.A, while "a" or "9" fall through to G. A null value throws
                // NullReferenceException at value.Equals.
                if(value.Equals(dicts[i].Name) || value.Equals(dicts[i].Value))
                {
                    return dicts[i].Type;
                }
            }
            return PressureType.G;
        }
    }
    class PressureTypeDict
    {
        public PressureType Type;
        public string Name;
        public string Value;
        public PressureTypeDict(PressureType type, string name, string value) { this.Type = type; this.Name = name; this.Value = value; }
    }
}
