/*
 * Starts the Windows Forms application, opening the MimeTro form directly when the first argument
 * is -skiplogin and LoginDialog otherwise.
 */
using System;
using System.Windows.Forms;

namespace SelmeTor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Both calls must come before any form is created; the second throws once a window
            // exists.
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            
            // The argument is trimmed and compared ignoring case, so " -SkipLogin" also matches;
            // later arguments are ignored.
            if (args.Length > 0 && args[0].Trim().Equals("-skiplogin", StringComparison.CurrentCultureIgnoreCase))
            {
                System.Windows.Forms.Application.Run(new MimeTro());
            }
            else
            {
                System.Windows.Forms.Application.Run(new LoginDialog());
            }
        }
    }
}
