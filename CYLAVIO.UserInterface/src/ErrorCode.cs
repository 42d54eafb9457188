/*
 * Defines the result codes returned by the key-verification routines and the values for the
 * software edition. Fail is negative, Success is zero, and positive codes are grouped in thousands
 * by stage, as the group comments mark. frmSNVerify maps ranges of the 1000 group to messages, and
 * StartUp treats any positive code as an error to report.
 */
using System;
using System.ComponentModel;

namespace CYLAVIO.UserInterface
{
    public enum ErrorCode
    {
        Fail = -1,
        Success = 0,
        ErrorOne = 1,

        //License Version
        Invalid1000 = 1000,
        Invalid1001 = 1001,
        Invalid1002 = 1002,
        Invalid1003 = 1003,
        Invalid1004 = 1004,
        Invalid1005 = 1005,
        Invalid1006 = 1006,
        Invalid1007 = 1007,
        Invalid1008 = 1008,
        Invalid1009 = 1009,
        Invalid1010 = 1010,

        //Product Version
        Invalid2001 = 2001,

        //Select Software
        Invalid3001 = 3001,


        //Verify SN
        Invalid4000 = 4000,
        Invalid4001 = 4001,
        Invalid4002 = 4002,
        Invalid4003 = 4003,
        Invalid4004 = 4004,
        Invalid4005 = 4005,
        Invalid4006 = 4006,
        Invalid4007 = 4007,
        Invalid4008 = 4008,
        Invalid4009 = 4009,

        //AcceptLicense
        Invalid5001 = 5001,

        //Register Info
        Invalid6001 = 6001,

        //Register Info Parameters
        Invalid7001 = 7001,

        //LicenseType
        Invalid8001 = 8001,

        //number version
        Invalid9001 = 9001,
        Invalid9002 = 9002,
        Invalid9003 = 9003,

        /// <summary>
        /// frmSNVerify holds this value until a full 25-character key has been checked.
        /// </summary>
        Invalid9999 = 9999
    }

    public enum SoftVersion
    {
        [Description("001")]
        NormalVersion = 0,
        [Description("002")]
        TrialVersion = 1,
        /// <summary>
        /// Trial is an alias of TrialVersion, so both names share value 1 and carry the same
        /// description.
        /// </summary>
        [Description("002")]
        Trial = TrialVersion,
        [Description("003")]
        Spare1 = 2,
        [Description("004")]
        Spare2 = 3
    }
}
