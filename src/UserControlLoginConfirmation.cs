/*
 * Presents the one-time-code step of login: the user enters a code, ticks the terms box and
 * confirms, or asks for a new code. Construction builds the designer controls, then a hidden
 * message panel and two Forms timers, and subscribes to the static
 * UserControlLoginCreds.LoginSuccess event. When that event carries 1, the organisation logo and
 * name are fetched and shown; a confirmed code raises the same event with 2. ShowMessage is the
 * shared feedback path: it sizes a coloured banner to its text and hides it after five seconds.
 * Each resend click locks the resend button for a thirty-second countdown.
 */
using Helper;
using SelmeTor.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Http;
using System.Windows.Forms;

namespace SelmeTor
{
    public class UserControlLoginConfirmation : UserControl
    {
        private Panel _panelMessage;
        private Label _labelMessage;
        private Button _buttonClose;
        /// <summary>
        /// Each Tick hides the banner and stops this timer, so each Start from ShowMessage gives
        /// one five-second showing.
        /// </summary>
        private Timer _msgTimer;
        /// <summary>
        /// Counts the resend lock-out down once per second, with remainingTime as its counter.
        /// </summary>
        private Timer countdownTimerResendBtn;
        private ToolTip orgNameToolTip;
        /// <summary>
        /// Seconds left before resend is allowed again; set to 30 on click and decremented by
        /// CountdownTimer_Tick.
        /// </summary>
        private int remainingTime;
        private System.ComponentModel.IContainer components;
        private TextBox OTPTextBox;
        private Label EnterOtpLabel;
        private Label OrgNameLabel;
        private CheckBox TermsConditionsCheckbox;
        private Button buttonResendOTP;
        private Button buttonConfirm;
        private PictureBox OrgLogoPictureBox;
        private Label VersionLabel;

        public UserControlLoginConfirmation()
        {
            this.InitializeComponent();
            // Must come after InitializeComponent, which sets the 432 by 396 size that the banner
            // placement reads.
            this.InitializeMessagePanel();
            // The label keeps its fixed designer width of 300, so this gives (432 - 300) / 2 = 66
            // pixels from the left.
            OrgNameLabel.Left = (this.Width - OrgNameLabel.Width) / 2;

            // Any focus the label receives is passed straight on to the text box.
            EnterOtpLabel.GotFocus += EnterOtpLabel_GotFocus;
        }

        private void EnterOtpLabel_GotFocus(object sender, EventArgs e)
        {
            OTPTextBox.Focus();
        }

        /// <summary>
        /// Reads the logo URL and organisation name from
        /// ApiCallHelper.LoginResponseDetail.loginResponse, so it runs only after the LoginSuccess
        /// event with value 1.
        /// </summary>
        public async void InitializeOrgInfo()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // The HttpClient is created for this one download and disposed when the using
                    // block ends.
                    HttpResponseMessage response = await client.GetAsync(ApiCallHelper.LoginResponseDetail.loginResponse.OrgLogo);

                    // Ensure success status code
                    response.EnsureSuccessStatusCode();

                    // Validate the Content-Type to ensure it's an image
                    if (!response.Content.Headers.ContentType.MediaType.StartsWith("image/"))
                    {
                        // This exception, a failed status or any other error is caught by the
                        // empty catch below, so the name label and tooltip are set only when the
                        // logo loads.
                        throw new Exception("Content is not an image.");
                    }

                    byte[] imageData = await response.Content.ReadAsByteArrayAsync();

                    // Check if image data is not null or empty
                    if (imageData == null || imageData.Length == 0)
                    {
                        throw new Exception("Image data is empty.");
                    }

                    // Image.FromStream reads from the stream for as long as the image lives, so it stays open
                    MemoryStream ms = new MemoryStream(imageData);
                    // Assign the loaded image to the PictureBox
                    Image img = Image.FromStream(ms);
                    OrgLogoPictureBox.Image = img;

                    // Zoom scales the image to fit the 100 by 76 box while keeping its aspect
                    // ratio.
                    OrgLogoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                }

                // The organisation name fills the first placeholder of the resource format string.
                OrgNameLabel.Text = string.Format(Resources.LOGIN_FORM_ORG_NAME_LABEL, ApiCallHelper.LoginResponseDetail.loginResponse.OrgName);
                OrgNameLabel.TextAlign = ContentAlignment.MiddleLeft;
                OrgNameLabel.Left = (this.Width - OrgNameLabel.Width) / 2; // Always centered horizontally
                orgNameToolTip = new ToolTip();
                // The label has AutoEllipsis set, so a long name is cut short on screen while the
                // tooltip shows it in full.
                orgNameToolTip.SetToolTip(OrgNameLabel, OrgNameLabel.Text);
                orgNameToolTip.InitialDelay = 500;
                orgNameToolTip.ReshowDelay = 100;
                orgNameToolTip.AutoPopDelay = 5000;
                orgNameToolTip.ShowAlways = true;
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Builds the feedback banner and both timers and subscribes to the login event; called
        /// once from the constructor.
        /// </summary>
        private async void InitializeMessagePanel()
        {
            // Starting size and place only; ShowMessage resizes and moves the panel before each
            // showing.
            _panelMessage = new Panel
            {
                Size = new Size(this.Width - 10, 40),
                Location = new Point(10, this.Height - 70),
                Visible = false,
                Padding = new Padding(5),
                BackColor = Color.FromArgb(255, 85, 34),
                BorderStyle = BorderStyle.FixedSingle
            };

            _buttonClose = new Button
            {
                Text = "X",
                AutoSize = false,
                Size = new Size(30, 50),
                BackColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                Cursor = Cursors.Hand,
                Dock = DockStyle.Right
            };
            _buttonClose.FlatAppearance.BorderSize = 1;
            _buttonClose.Click += (s, e) => _panelMessage.Visible = false;

            _labelMessage = new Label
            {
                AutoSize = false,
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 10.2f, FontStyle.Bold),
                Dock = DockStyle.Fill,
                Padding = new Padding(0, 0, 30, 0)
            };
            // Docking is laid out from the last-added control back, so the close button claims the
            // right edge first and the Fill label takes what is left.
            _panelMessage.Controls.Add(_labelMessage);
            _panelMessage.Controls.Add(_buttonClose);
            _buttonClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.Controls.Add(_panelMessage);

            // The event is static, so this handler also sees the InvokeLoginEvent(2) raised by
            // this control's own confirm button.
            UserControlLoginCreds.LoginSuccess += UserControlLoginCreds_LoginSuccess;

            // Timer to auto-hide message after 5 sec
            
            _msgTimer = new Timer
            {
                Interval = 5000
            };
            _msgTimer.Tick += (s, e) =>
            {
                _panelMessage.Visible = false;
                _msgTimer.Stop();
            };

            countdownTimerResendBtn = new Timer
            {
                Interval = 1000 // Tick every second
            };
            countdownTimerResendBtn.Tick += CountdownTimer_Tick;
            
        }

        /// <summary>
        /// Only 1 loads the organisation info; 2 and any other value are ignored here.
        /// </summary>
        private void UserControlLoginCreds_LoginSuccess(object sender, int e)
        {
            if (e == 1)
            {
                InitializeOrgInfo();
            }
        }

        private void ShowMessage(string message, bool isSuccess)
        {
            // Success shows green and failure orange; nothing else in the display differs.
            _panelMessage.BackColor = isSuccess ? Color.Green : Color.Orange;
            _labelMessage.Text = message;

            // Calculate required size dynamically
            using (Graphics g = _labelMessage.CreateGraphics())
            {
                // Measuring at the control width less 80 wraps the text the way the banner will,
                // so the height covers every wrapped line.
                SizeF textSize = g.MeasureString(message, _labelMessage.Font, this.Width - 80); // width - padding - close button space

                // Add padding to height
                int requiredHeight = (int)Math.Ceiling(textSize.Height) + 20;

                // Ensure height is at least 40
                int finalHeight = Math.Max(40, requiredHeight);

                // Example: a measured height of 18.4 gives 19 + 20 = 39, raised to 40; the panel
                // is then 432 - 12 = 420 wide and sits at y = 396 - 40 - 25 = 331.
                _panelMessage.Size = new Size(this.Width - 12, finalHeight);
                _panelMessage.Location = new Point(10, this.Height - finalHeight - 25);
            }

            _panelMessage.Visible = true;
            _msgTimer.Start();
        }
        private async void buttonConfirm_Click(object sender, EventArgs e)
        {
            #region Textbox empty
            // Whitespace-only input counts as empty and is never sent to the server.
            if (string.IsNullOrWhiteSpace(OTPTextBox.Text))
            {
                ShowMessage(Resources.EMPTY_OTP_MSG, false);
                return;
            }
            #endregion

            // The result is only tested for null, so any non-null value counts as a confirmed
            // code.
            var result = await ApiCallHelper.ConfirmOTP(OTPTextBox.Text);

            #region Success
            if (result != null)
            {
                // Raises LoginSuccess with 2 to move on from this step; this control's own handler
                // ignores that value.
                UserControlLoginCreds.InvokeLoginEvent(2);
            }
            #endregion

            #region Error Message
            else
            {
                ShowMessage(Resources.INVALID_OTP_MSG, false);
            }
            #endregion
        }


        private async void buttonResendOTP_Click(object sender, EventArgs e)
        {
            #region Backcolor change
            // Greys the button for the lock-out; CountdownTimer_Tick later restores the designer's
            // blue.
            buttonResendOTP.BackColor = Color.FromArgb(243, 243, 243);
            buttonResendOTP.ForeColor = Color.FromArgb(160, 160, 160);
            #endregion

            #region Countdown logic
            // The lock starts before the request is sent. Trace: the text shows 30, the first tick
            // shows 29, and the thirtieth tick reaches 0 and re-enables the button about 30
            // seconds after the click.
            remainingTime = 30;
            buttonResendOTP.Enabled = false;
            buttonResendOTP.Text = string.Format(Resources.RESEND_BTN_TIMER, remainingTime);
            countdownTimerResendBtn.Start();
            #endregion

            // A null result means the resend failed; the countdown runs on either way.
            var result = await ApiCallHelper.ResendOTP();

            #region OTP success
            if (result != null)
            {
                ShowMessage(Resources.OTP_SENT_SUCCESS_MSG, true);
            }

            #endregion

            #region OTP fail
            else
            {
                ShowMessage(Resources.OTP_SENT_FAILED_MSG, false);
            }
            #endregion
        }
        private void CountdownTimer_Tick(object sender, EventArgs e)
        {
            remainingTime--;

            if (remainingTime > 0)
            {
                buttonResendOTP.Text = string.Format(Resources.RESEND_BTN_TIMER, remainingTime);
            }
            else
            {
                // Stopping here ends the ticks, so remainingTime does not go below zero.
                countdownTimerResendBtn.Stop();
                buttonResendOTP.BackColor = Color.FromArgb(182, 217, 230);
                buttonResendOTP.ForeColor = SystemColors.ControlText;
                buttonResendOTP.Enabled = true;
                buttonResendOTP.Text = Resources.RESEND_BTN;
            }
        }

        /// <summary>
        /// Both this handler and OTPTextBox_TextChanged set buttonConfirm.Enabled; both need the
        /// terms ticked, and the click itself turns away an empty code.
        /// </summary>
        private void TermsConditionsCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            if (TermsConditionsCheckbox.Checked)
            {
                buttonConfirm.BackColor = Color.FromArgb(182, 217, 230);
                buttonConfirm.ForeColor = SystemColors.ControlText;
                buttonConfirm.Enabled = true;
            }
            else
            {
                buttonConfirm.BackColor = Color.FromArgb(243, 243, 243);
                buttonConfirm.ForeColor = Color.FromArgb(160, 160, 160);
                buttonConfirm.Enabled = false;
            }
        }

        /// <summary>
        /// Unlike the checkbox handler, this sets only Enabled and leaves the button's colours as
        /// they are.
        /// </summary>
        private void OTPTextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(OTPTextBox.Text) && TermsConditionsCheckbox.Checked)
                {
                    buttonConfirm.Enabled = true;
                }
                else
                {
                    buttonConfirm.Enabled = false;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Base disposal also releases the child controls, including the message panel added at
        /// runtime.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.OrgNameLabel = new System.Windows.Forms.Label();
			this.EnterOtpLabel = new System.Windows.Forms.Label();
			this.OTPTextBox = new System.Windows.Forms.TextBox();
			this.TermsConditionsCheckbox = new System.Windows.Forms.CheckBox();
			this.buttonResendOTP = new System.Windows.Forms.Button();
			this.buttonConfirm = new System.Windows.Forms.Button();
			this.OrgLogoPictureBox = new System.Windows.Forms.PictureBox();
			this.VersionLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.OrgLogoPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// OrgNameLabel
			// 
			this.OrgNameLabel.AutoEllipsis = true;
			this.OrgNameLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.OrgNameLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.OrgNameLabel.Location = new System.Drawing.Point(93, 105);
			this.OrgNameLabel.Name = "OrgNameLabel";
			this.OrgNameLabel.Size = new System.Drawing.Size(300, 23);
			this.OrgNameLabel.TabIndex = 0;
			// 
			// EnterOtpLabel
			// 
			this.EnterOtpLabel.AutoSize = true;
			this.EnterOtpLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.EnterOtpLabel.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.EnterOtpLabel.Location = new System.Drawing.Point(66, 170);
			this.EnterOtpLabel.Name = "EnterOtpLabel";
			this.EnterOtpLabel.Size = new System.Drawing.Size(86, 23);
			this.EnterOtpLabel.TabIndex = 0;
			this.EnterOtpLabel.Text = "Enter &OTP";
			// 
			// OTPTextBox
			// 
			this.OTPTextBox.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.OTPTextBox.Location = new System.Drawing.Point(167, 167);
			this.OTPTextBox.Name = "OTPTextBox";
			this.OTPTextBox.Size = new System.Drawing.Size(200, 30);
			this.OTPTextBox.TabIndex = 1;
			this.OTPTextBox.TextChanged += new System.EventHandler(this.OTPTextBox_TextChanged);
			// 
			// TermsConditionsCheckbox
			// 
			this.TermsConditionsCheckbox.AutoSize = true;
			this.TermsConditionsCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.TermsConditionsCheckbox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.TermsConditionsCheckbox.Location = new System.Drawing.Point(167, 203);
			this.TermsConditionsCheckbox.Name = "TermsConditionsCheckbox";
			this.TermsConditionsCheckbox.Size = new System.Drawing.Size(14, 13);
			this.TermsConditionsCheckbox.TabIndex = 2;
			this.TermsConditionsCheckbox.Text = global::SelmeTor.Properties.Resources.T_C_CHECKBOX;
			this.TermsConditionsCheckbox.UseMnemonic = false;
			this.TermsConditionsCheckbox.CheckedChanged += new System.EventHandler(this.TermsConditionsCheckbox_CheckedChanged);
			// 
			// buttonResendOTP
			// 
			this.buttonResendOTP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(182)))), ((int)(((byte)(217)))), ((int)(((byte)(230)))));
			this.buttonResendOTP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonResendOTP.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonResendOTP.Location = new System.Drawing.Point(80, 268);
			this.buttonResendOTP.Name = "buttonResendOTP";
			this.buttonResendOTP.Size = new System.Drawing.Size(100, 30);
			this.buttonResendOTP.TabIndex = 3;
			this.buttonResendOTP.Text = global::SelmeTor.Properties.Resources.RESEND_BTN;
			this.buttonResendOTP.UseVisualStyleBackColor = true;
			this.buttonResendOTP.Click += new System.EventHandler(this.buttonResendOTP_Click);
			// 
			// buttonConfirm
			// 
			this.buttonConfirm.Enabled = false;
			this.buttonConfirm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonConfirm.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonConfirm.Location = new System.Drawing.Point(252, 268);
			this.buttonConfirm.Name = "buttonConfirm";
			this.buttonConfirm.Size = new System.Drawing.Size(100, 30);
			this.buttonConfirm.TabIndex = 4;
			this.buttonConfirm.Text = global::SelmeTor.Properties.Resources.CONFIRM_BTN;
			this.buttonConfirm.UseVisualStyleBackColor = true;
			this.buttonConfirm.Click += new System.EventHandler(this.buttonConfirm_Click);
			// 
			// OrgLogoPictureBox
			// 
			this.OrgLogoPictureBox.Location = new System.Drawing.Point(166, 12);
			this.OrgLogoPictureBox.Name = "OrgLogoPictureBox";
			this.OrgLogoPictureBox.Size = new System.Drawing.Size(100, 76);
			this.OrgLogoPictureBox.TabIndex = 6;
			this.OrgLogoPictureBox.TabStop = false;
			// 
			// VersionLabel
			// 
			this.VersionLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.VersionLabel.ForeColor = System.Drawing.Color.Gray;
			this.VersionLabel.Location = new System.Drawing.Point(350, 380);
			this.VersionLabel.Name = "VersionLabel";
			this.VersionLabel.Size = new System.Drawing.Size(94, 20);
			this.VersionLabel.TabIndex = 5;
			this.VersionLabel.Text = string.Format(global::SelmeTor.Properties.Resources.VERSION_LABEL_TXT, System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString());
			// 
			// UserControlLoginConfirmation
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.VersionLabel);
			this.Controls.Add(this.OrgLogoPictureBox);
			this.Controls.Add(this.OrgNameLabel);
			this.Controls.Add(this.EnterOtpLabel);
			this.Controls.Add(this.OTPTextBox);
			this.Controls.Add(this.TermsConditionsCheckbox);
			this.Controls.Add(this.buttonResendOTP);
			this.Controls.Add(this.buttonConfirm);
			this.Name = "UserControlLoginConfirmation";
			this.Size = new System.Drawing.Size(432, 396);
			((System.ComponentModel.ISupportInitialize)(this.OrgLogoPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
    }
}
