/*
 * Serves as the command-line entry point that runs a software check and reports a failure. The
 * arguments are rejoined with spaces and then split on '|'. The code acts only on a five-field
 * command whose first field is VerifySoftware, and passes its four other fields on after a
 * SetupMode tag. A positive ErrorCode with non-empty result text shows that text in an error box
 * and returns -1; every other path returns 0.
 */
using System;
using System.Windows.Forms;
using System.Text;

namespace CYLAVIO.UserInterface
{
    static class StartUp
    {
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string arg = String.Empty;
            // SPATools VerifySoftware softwarePath id startMenu desktopIcon
            if (args.Length == 0)
            {
                return 0;
            }
            else
            {
                // Rejoining restores fields that the shell split at spaces, e.g. args
                // {"VerifySoftware|C:\My", "App|1|0|1"} become one string with five fields.
                for (int i = 0; i < args.Length; i++)
                {
                    if (arg == String.Empty) arg += args[i];
                    else
                        arg += " " + args[i];
                }

                string[] parameter = arg.Split('|');

                if (parameter.Length == 5)
                {
                    if (parameter[0].Equals("VerifySoftware"))
                    {
                        StringBuilder sbVerifyResult = new StringBuilder();

                        sbVerifyResult.Append(string.Format("{0}|{1}|{2}|{3}|{4}",
                            "SetupMode", parameter[1], parameter[2], parameter[3], parameter[4]));

                        ErrorCode err = CDKeyVerifierV1.VerifySoftware(sbVerifyResult);
                        // The same builder is read back after the call and shown as the message,
                        // so it serves as both input and output.
                        string setupMode = sbVerifyResult.ToString();

                        if (((int)err > 0) && setupMode.Length > 0)
                        {
                            MessageBox.Show(setupMode, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return -1;
                        }
                    }
                }
            }
            return 0;
        }
    }
}
