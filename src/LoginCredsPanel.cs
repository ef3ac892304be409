using System.Drawing;
using System.Windows.Forms;

namespace SelmeTor
{
    public class LoginCredsPanel : Panel
    {
        private TextBox txtEnrollmentUrl;
        private TextBox txtEmail;
        private TextBox txtOrgId;
        private Button btnLogin;
        private Button btnCancel;

        public LoginCredsPanel()
        {
            Initialize();
        }

        private void Initialize()
        {
            this.Size = new Size(539, 357);
            this.Location = new Point(0, 30);
            this.BackColor = Color.WhiteSmoke;
            this.BorderStyle = BorderStyle.FixedSingle;

            int labelX = 150; // Start at 150px from left
            int spacingY = 20;

            // Labels
            Label lblEnrollmentUrl = CreateLabel("Enrollment URL", new Point(20, 40));
            // Rows stack from each label's Bottom, so label height sets the 20px gaps below.
            Label lblEmail = CreateLabel("Email", new Point(20, lblEnrollmentUrl.Bottom + spacingY));
            Label lblOrgId = CreateLabel("Organization ID", new Point(20, lblEmail.Bottom + spacingY));

            // TextBoxes
            txtEnrollmentUrl = CreateTextBox(new Point(labelX + 20 + 10, 40));
            // Each text box sits at the same Y as its row's label: 40, then the label above's
            // Bottom plus 20.
            txtEmail = CreateTextBox(new Point(labelX + 20 + 10, lblEnrollmentUrl.Bottom + spacingY));
            txtOrgId = CreateTextBox(new Point(labelX + 20 + 10, lblEmail.Bottom + spacingY));

            // Buttons
            btnLogin = CreateButton("Login", new Point(150, txtOrgId.Bottom + 40));
            btnCancel = CreateButton("Cancel", new Point(270, txtOrgId.Bottom + 40));

            // Events
            btnLogin.Click += (s, e) => { MessageBox.Show("Login clicked"); };
            btnCancel.Click += (s, e) => { MessageBox.Show("Cancel clicked"); };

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
