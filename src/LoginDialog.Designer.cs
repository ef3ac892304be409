namespace SelmeTor
{
    partial class LoginDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginDialog));
            this.userControlLoginConfirmation1 = new SelmeTor.UserControlLoginConfirmation();
            this.userControlLoginCreds1 = new SelmeTor.UserControlLoginCreds();
            this.SuspendLayout();
            // 
            // userControlLoginConfirmation1
            // 
            this.userControlLoginConfirmation1.BackColor = System.Drawing.Color.White;
            this.userControlLoginConfirmation1.Location = new System.Drawing.Point(0, 0);
            this.userControlLoginConfirmation1.Name = "userControlLoginConfirmation1";
            this.userControlLoginConfirmation1.Size = new System.Drawing.Size(432, 396);
            this.userControlLoginConfirmation1.TabIndex = 1;
            this.userControlLoginConfirmation1.Visible = false;
            // 
            // userControlLoginCreds1
            // 
            this.userControlLoginCreds1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.userControlLoginCreds1.BackColor = System.Drawing.Color.White;
            this.userControlLoginCreds1.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.userControlLoginCreds1.Location = new System.Drawing.Point(0, 0);
            this.userControlLoginCreds1.Margin = new System.Windows.Forms.Padding(4);
            this.userControlLoginCreds1.Name = "userControlLoginCreds1";
            this.userControlLoginCreds1.Size = new System.Drawing.Size(432, 396);
            this.userControlLoginCreds1.TabIndex = 0;
            // 
            // LoginDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(436, 392);
            this.Controls.Add(this.userControlLoginConfirmation1);
            this.Controls.Add(this.userControlLoginCreds1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MimeTro - Login";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LoginDialog_FormClosed);
            this.Load += new System.EventHandler(this.LoginDialog_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private UserControlLoginCreds userControlLoginCreds1;
        private UserControlLoginConfirmation userControlLoginConfirmation1;
    }
}
