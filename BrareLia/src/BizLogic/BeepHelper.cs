/*
 * Plays a looping alarm sound while at least one serial number is registered in a shared static
 * list. The sound starts when the list goes from empty to one entry and stops when the list
 * empties again, so several sources can raise the alarm and it keeps sounding until every one of
 * them is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrareLia.Base;
using System.Windows.Forms;
using System.Media;

namespace BrareLia.BizLogic
{
    public class BeepHelper
    {
        private static SoundPlayer soundplayer = new SoundPlayer();        

        /// <summary>
        /// The path is relative to the application's startup folder, and Load in the static
        /// constructor reads the file once, so a missing file fails when the type is first used.
        /// </summary>
        private static string beepWavFilePath = Application.StartupPath + "\\Beep\\alarm.wav";

        // 存放需要需要蜂鸣的套筒表
        public static List<string> NeedBeepGauge = new List<string>();

        static BeepHelper()
        {
            soundplayer.SoundLocation = beepWavFilePath;
            soundplayer.Load();
        }

        /// <summary>
        /// 添加需要蜂鸣的套筒表
        /// </summary>
        /// <param name="sn"></param>
        public static void BeepPlayLooping(string sn)
        {
            if (!NeedBeepGauge.Contains(sn))
            {
                NeedBeepGauge.Add(sn);

                // A count of one means this is the first entry after the list was empty, so adding
                // more serial numbers does not restart the sound.
                if (NeedBeepGauge.Count == 1)
                {
                    soundplayer.PlayLooping();
                }
            }
        }

        /// <summary>
        /// 移除需要蜂鸣的套筒表
        /// </summary>
        /// <param name="sn"></param>
        public static void Stop(string sn)
        {
            if (NeedBeepGauge.Contains(sn))
            {
                NeedBeepGauge.Remove(sn);
            }

            // This check runs even for an unknown serial number, which stops the sound whenever
            // nothing is registered.
            if (NeedBeepGauge.Count == 0)
            {
                soundplayer.Stop();
            }
        }

        /// <summary>
        /// The shared player is disposed here, so it should be the last call made to this class.
        /// </summary>
        public static void Dispose()
        {
            soundplayer.Stop();
            soundplayer.Dispose();
        }
    }
}
