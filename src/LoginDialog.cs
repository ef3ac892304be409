/*
 * Runs the login window. On load it claims a mutex named after the assembly so that a second copy
 * of the program exits. It also listens for the credentials control's login event, which either
 * swaps in the confirmation control or hands off to the main MimeTro window.
 */
using System;
using System.Windows.Forms;

namespace SelmeTor
{
    public partial class LoginDialog : Form
    {
        /// <summary>
        /// Non-null only while this process owns the mutex; FormClosed disposes it then.
        /// </summary>
        private System.Threading.Mutex _singleInstanceMutex = null;
        public LoginDialog()
        {
            InitializeComponent();
            LoadConfirmationUserControl();
        }
        private void LoginDialog_Load(object sender, EventArgs e)
        {
            try
            {
                bool isCreatedNew = false;
                string mutexName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                // Every copy of the same assembly asks for the same name, so isCreatedNew is false
                // when another copy already holds it.
                _singleInstanceMutex = new System.Threading.Mutex(true, mutexName, out isCreatedNew);
                if (!isCreatedNew)
                {
                    _singleInstanceMutex = null;
                    Application.Exit();
                    Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Unfortunately an error has occurred while launching the application. Please try again. Exception: " + ex.Message,this.Text);
            }
        }
        private void LoginDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_singleInstanceMutex != null)
            {
                _singleInstanceMutex.Dispose();
            }
        }
         /// <summary>
        /// Method responsible for loading user control to show login successful message before loading the deployer form
        /// </summary>
        private void LoadConfirmationUserControl()
        {
            try
            {
                // The event is static, so this handler receives it from any UserControlLoginCreds,
                // not only userControlLoginCreds1.
                UserControlLoginCreds.LoginSuccess += UserControlLoginCreds_LoginSuccess;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Unfortunately an error has occurred while launching the application. Please try again. Exception: " + ex.Message, this.Text);
            }
        }

        private void UserControlLoginCreds_LoginSuccess(object sender, int e)
        {
            try
            {
                // A value of 1 shows the confirmation panel in place of the credentials panel; any
                // other value opens the main window.
                if (e == 1)
                {

                    userControlLoginCreds1.Hide();
                    userControlLoginConfirmation1.Show();
                }
                else
                {
                    this.Hide();
                    MimeTro mimeTro = new MimeTro();
                    // ShowDialog blocks until MimeTro closes, so the hidden login dialog closes
                    // only afterwards.
                    mimeTro.ShowDialog();
                    Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Unfortunately an error has occurred while launching the application. Please try again. Exception: " + ex.Message, this.Text);
            }
        }
    }

}
