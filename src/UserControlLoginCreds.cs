/*
 * Collects an enrollment URL, email and organization ID in a panel built entirely in code, checks
 * that each is filled and submits them through ApiCallHelper.Login. The Login button awaits Login
 * and shows any returned message in a box titled with the hosting form's caption. Success is
 * announced through the static LoginSuccess event, so subscribers listen to the class rather than
 * to one panel instance. Cancel closes the hosting form.
 */
using Helper;
using SelmeTor.Properties;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SelmeTor
{
    public class UserControlLoginCreds : Panel
    {
        /// <summary>
        /// Raised with 1 when the server accepts the credentials and with 2 when it confirms the
        /// OTP.
        /// </summary>
        public static event EventHandler<int> LoginSuccess;

        private TextBox txtEnrollmentUrl;
        private TextBox txtEmail;
        private TextBox txtOrgId;
        private Button btnLogin;
        private Button btnCancel;

        public UserControlLoginCreds()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Fixed 539x357 panel placed 30px down inside its parent.
            this.Size = new Size(539, 357);
            this.Location = new Point(0, 30);
            this.BackColor = Color.WhiteSmoke;
            this.BorderStyle = BorderStyle.FixedSingle;

            // Text boxes start at labelX + 30 = 180px, leaving room for the longest label, which
            // starts at x = 20.
            int labelX = 150; // Start at 150px from left
            int spacingY = 20;

            // Labels
            Label lblEnrollmentUrl = CreateLabel("Enrollment URL", new Point(20, 40));
            // Each label sits spacingY below the previous label's Bottom; AutoSize makes that
            // Bottom depend on the font height.
            Label lblEmail = CreateLabel("Email", new Point(20, lblEnrollmentUrl.Bottom + spacingY));
            Label lblOrgId = CreateLabel("Organization ID", new Point(20, lblEmail.Bottom + spacingY));

            // TextBoxes
            txtEnrollmentUrl = CreateTextBox(new Point(labelX + 20 + 10, 40));
            // Box rows are anchored to the label rows above them, not to the previous box, so each
            // box top matches its label's top.
            txtEmail = CreateTextBox(new Point(labelX + 20 + 10, lblEnrollmentUrl.Bottom + spacingY));
            txtOrgId = CreateTextBox(new Point(labelX + 20 + 10, lblEmail.Bottom + spacingY));

            // Buttons
            btnLogin = CreateButton("Login", new Point(150, txtOrgId.Bottom + 40));
            // Both buttons sit 40px below the last box; at 100px wide, x = 150 and x = 270 leave a
            // 20px gap.
            btnCancel = CreateButton("Cancel", new Point(270, txtOrgId.Bottom + 40));

            // Events
            btnLogin.Click += async (s, e) =>
            {
                string message = await Login();
                // Login returns null on success, so a box appears only for a blank field or a
                // refused login.
                if (message != null)
                {
                    // FindForm can be null when the panel is not hosted, which leaves the box
                    // without a caption.
                    MessageBox.Show(message, FindForm()?.Text);
                }
            };
            btnCancel.Click += (s, e) => { FindForm()?.Close(); };

            // Add controls
            this.Controls.Add(lblEnrollmentUrl);
            this.Controls.Add(lblEmail);
            this.Controls.Add(lblOrgId);

            this.Controls.Add(txtEnrollmentUrl);
            this.Controls.Add(txtEmail);
            this.Controls.Add(txtOrgId);

            this.Controls.Add(btnLogin);
            this.Controls.Add(btnCancel);
        }

        /// <summary>
        /// Public and static so code outside this panel can raise the same event; the sender is
        /// always null.
        /// </summary>
        public static void InvokeLoginEvent(int e)
        {
            LoginSuccess?.Invoke(null, e);
        }

        /// <summary>
        /// Returns the message to show for the first blank field or a refused login, or null once
        /// the server has accepted the credentials and event 1 is raised.
        /// </summary>
        internal async Task<string> Login()
        {
            // Fields are checked in order and only the first blank one is reported;
            // whitespace-only input counts as blank.
            if (string.IsNullOrWhiteSpace(txtEnrollmentUrl.Text))
            {
                return Resources.INSTANCE_URL_BLANK_MSG;
            }
            if (string.IsNullOrWhiteSpace(txtEmail.Text))
            {
                return Resources.EMAIL_BLANK_MSG;
            }
            if (string.IsNullOrWhiteSpace(txtOrgId.Text))
            {
                return Resources.ORG_ID_BLANK_MSG;
            }
            // Values are trimmed before sending, so surrounding spaces never reach the server.
            var result = await ApiCallHelper.Login(txtEnrollmentUrl.Text.Trim(), txtEmail.Text.Trim(), txtOrgId.Text.Trim());
            // A null result from the helper is treated as a refused login.
            if (result == null)
            {
                return Resources.FAILED_LOGIN_MSG;
            }
            // Subscribers run synchronously here, before the click handler resumes.
            InvokeLoginEvent(1);
            return null;
        }

        private Label CreateLabel(string text, Point location)
        {
            return new Label
            {
                Text = text,
                Location = location,
                AutoSize = true,
                Font = new Font("Segoe UI", 12, FontStyle.Regular),
                ForeColor = Color.Black
            };
        }

        private TextBox CreateTextBox(Point location)
        {
            TextBox textbox = new TextBox
            {
                Location = location,
                Size = new Size(300, 30),
                Font = new Font("Segoe UI", 12, FontStyle.Regular),
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.White
            };

            // Add border around the textbox
            textbox.Paint += (sender, e) =>
            {
                ControlPaint.DrawBorder(e.Graphics, textbox.ClientRectangle, Color.LightGray, 1, ButtonBorderStyle.Solid,
                 Color.LightGray, 1, ButtonBorderStyle.Solid, Color.LightGray, 1, ButtonBorderStyle.Solid, Color.LightGray, 1, ButtonBorderStyle.Solid);
            };

            return textbox;
        }

        private Button CreateButton(string text, Point location)
        {
            // The nested FlatAppearance initializer sets properties on the button's existing
            // object; the hover colour is slightly lighter than the base.
            return new Button
            {
                Text = text,
                Location = location,
                Size = new Size(100, 30),
                BackColor = Color.FromArgb(0, 119, 168),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 12, FontStyle.Regular),
                FlatAppearance = { BorderSize = 0, MouseOverBackColor = Color.FromArgb(0, 122, 204) }
            };
        }


    }



}
