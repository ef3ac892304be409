using System.Windows.Forms;
using SelmeTor.Properties;

namespace SelmeTor
{
    /// <summary>
    /// The main window, opened by Program.Main with -skiplogin or by LoginDialog once the OTP is
    /// confirmed.
    /// </summary>
    public class MimeTro : Form
    {
        public MimeTro()
        {
            this.Text = "MimeTro";
            this.Icon = Resources.exe;
        }
    }
}
