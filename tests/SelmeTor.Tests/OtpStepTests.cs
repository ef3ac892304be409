/*
 * Tests the OTP step after a login the local EnrollmentServer accepted. Confirm needs the terms
 * box ticked, a non-empty code and the code the server printed last. Resend replaces that code and
 * keeps the button disabled for thirty ticks of the countdown. Each outcome shows as text in the
 * step's one message panel, green for success and orange otherwise.
 */
using SelmeTor.Properties;
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SelmeTor.Tests
{
    public class OtpStepTests : UiTest
    {
        /// <summary>
        /// Single throws if the step gains a second Panel or the panel a second Label, which fails
        /// the test instead of returning false.
        /// </summary>
        private static bool MessageShown(UserControlLoginConfirmation confirmation, string message, Color color)
        {
            Panel panel = confirmation.Controls.OfType<Panel>().Single();
            return panel.Visible && panel.BackColor == color && panel.Controls.OfType<Label>().Single().Text == message;
        }

        private static void Tick(UserControlLoginConfirmation confirmation)
        {
            // Calls the timer's handler by reflection with a null sender, so the countdown moves
            // one step without waiting for real time.
            typeof(UserControlLoginConfirmation).GetMethod("CountdownTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(confirmation, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void Confirm_OpensMimeTroOnlyForTheCode() => Run(() =>
        {
            LoginDialog dialog = ShowLoginDialog();
            UserControlLoginConfirmation confirmation = LoginToOtpStep(dialog);
            TextBox otp = Find<TextBox>(confirmation, "OTPTextBox");
            Button confirm = Find<Button>(confirmation, "buttonConfirm");
            int raised = 0;
            // raised stays 0 until the static LoginSuccess event fires; the value the event
            // carries is compared at the end.
            UserControlLoginCreds.LoginSuccess += (sender, e) => raised = e;

            // The terms box is ticked first because Confirm stays disabled without it.
            Find<CheckBox>(confirmation, "TermsConditionsCheckbox").Checked = true;
            otp.Text = "wrong";
            confirm.PerformClick();
            Assert.True(Pump(() => MessageShown(confirmation, Resources.INVALID_OTP_MSG, Color.Orange)));
            Assert.Equal(0, raised);

            bool mimeTroShown = false;
            // The watch is set before the click so that its timer polls while Pump runs; it closes
            // MimeTro once seen.
            WhenShown<MimeTro>(form => mimeTroShown = true);
            // The code the server printed on the captured console during the login above.
            otp.Text = LatestCode();
            confirm.PerformClick();
            Assert.True(Pump(() => dialog.IsDisposed));
            Assert.True(mimeTroShown);
            Assert.Equal(2, raised);
        });

        [Fact]
        public void Resend_ReplacesTheCodeAndCountsDown() => Run(() =>
        {
            UserControlLoginConfirmation confirmation = LoginToOtpStep(ShowLoginDialog());
            Button resend = Find<Button>(confirmation, "buttonResendOTP");
            // The server keeps only its newest code, so this login code must be refused after the
            // resend.
            string oldCode = LatestCode();

            resend.PerformClick();
            Assert.False(resend.Enabled);
            Tick(confirmation);
            // The countdown starts at 30: one tick shows 29.
            Assert.Equal(string.Format(Resources.RESEND_BTN_TIMER, 29), resend.Text);
            // 28 more ticks bring it to 1, and the button is still disabled; the thirtieth tick
            // re-enables it.
            for (int i = 0; i < 28; i++)
            {
                Tick(confirmation);
            }
            Assert.False(resend.Enabled);
            Tick(confirmation);
            Assert.True(resend.Enabled);
            Assert.Equal(Resources.RESEND_BTN, resend.Text);
            Assert.True(Pump(() => MessageShown(confirmation, Resources.OTP_SENT_SUCCESS_MSG, Color.Green)));

            Find<CheckBox>(confirmation, "TermsConditionsCheckbox").Checked = true;
            Find<TextBox>(confirmation, "OTPTextBox").Text = oldCode;
            Find<Button>(confirmation, "buttonConfirm").PerformClick();
            // The old code is now refused, showing that the resend replaced it.
            Assert.True(Pump(() => MessageShown(confirmation, Resources.INVALID_OTP_MSG, Color.Orange)));

            // With the server stopped, the resend request fails and the orange failure message
            // replaces the green one.
            StopServer();
            resend.PerformClick();
            Assert.True(Pump(() => MessageShown(confirmation, Resources.OTP_SENT_FAILED_MSG, Color.Orange)));
        });

        [Fact]
        public void TermsCheckbox_GatesConfirm() => Run(() =>
        {
            UserControlLoginConfirmation confirmation = LoginToOtpStep(ShowLoginDialog());
            CheckBox terms = Find<CheckBox>(confirmation, "TermsConditionsCheckbox");
            Button confirm = Find<Button>(confirmation, "buttonConfirm");
            TextBox otp = Find<TextBox>(confirmation, "OTPTextBox");

            Assert.True(terms.Visible);
            Assert.Equal(Resources.T_C_CHECKBOX, terms.Text);
            otp.Text = "123456";
            // An unticked terms box keeps Confirm disabled even with a six-digit code.
            Assert.False(confirm.Enabled);
            otp.Text = "";
            terms.Checked = true;
            Assert.True(confirm.Enabled);
            confirm.PerformClick();
            // Checked without Pump, so the click must show the empty-code message before it
            // returns.
            Assert.True(MessageShown(confirmation, Resources.EMPTY_OTP_MSG, Color.Orange));
            terms.Checked = false;
            Assert.False(confirm.Enabled);
        });
    }
}
