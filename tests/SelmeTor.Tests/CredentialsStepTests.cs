/*
 * Drives the credentials step of the login dialog against a local EnrollmentServer on the shared
 * UI thread. The first test logs in with the accepted account, then checks that the OTP step
 * replaces the credentials step and shows the organization's name, logo and tooltip. The second
 * refills the three fields case by case and checks the message Login returns for each blank field,
 * a refused org ID and a stopped server.
 */
using Helper;
using SelmeTor.Properties;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SelmeTor.Tests
{
    public class CredentialsStepTests : UiTest
    {
        [Fact]
        public void Login_ShowsOtpStepWithOrganizationInfo() => Run(() =>
        {
            LoginDialog dialog = ShowLoginDialog();
            UserControlLoginConfirmation confirmation = LoginToOtpStep(dialog);

            Assert.True(confirmation.Visible);
            Assert.False(Find<UserControlLoginCreds>(dialog, "userControlLoginCreds1").Visible);
            // ApiCallHelper keeps the reply of the last successful login in this static property,
            // so it still holds after the step has changed.
            Assert.Equal(OrgName, ApiCallHelper.LoginResponseDetail.loginResponse.OrgName);

            PictureBox logo = Find<PictureBox>(confirmation, "OrgLogoPictureBox");
            Label name = Find<Label>(confirmation, "OrgNameLabel");
            // Pump keeps the message loop running for up to five seconds, so a logo that is set
            // after the step appears still passes.
            Assert.True(Pump(() => logo.Image != null));
            string expected = string.Format(Resources.LOGIN_FORM_ORG_NAME_LABEL, OrgName);
            Assert.Equal(expected, name.Text);
            // Without this check, a format string with no placeholder for the name would make the
            // label and the expectation match without showing the name.
            Assert.Contains(OrgName, expected);
            // The tooltip is a private field read by reflection; if orgNameToolTip is renamed,
            // GetField returns null and this line throws.
            ToolTip tip = (ToolTip)typeof(UserControlLoginConfirmation).GetField("orgNameToolTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(confirmation);
            Assert.Equal(expected, tip.GetToolTip(name));
        });

        [Fact]
        public void Login_ReportsFirstBlankFieldAndRefusals() => Run(() =>
        {
            LoginDialog dialog = ShowLoginDialog();
            UserControlLoginCreds creds = Find<UserControlLoginCreds>(dialog, "userControlLoginCreds1");
            StartServer();

            // A URL of one space counts as blank. Email and org ID are blank too, so the URL
            // message here shows that the URL is checked first, then email, then org ID.
            Fill(creds, " ", "", "");
            Assert.Equal(Resources.INSTANCE_URL_BLANK_MSG, Await(creds.Login()));
            Fill(creds, ServerUrl, "", "");
            Assert.Equal(Resources.EMAIL_BLANK_MSG, Await(creds.Login()));
            Fill(creds, ServerUrl, Email, "");
            Assert.Equal(Resources.ORG_ID_BLANK_MSG, Await(creds.Login()));
            // The server answers 401 to an org ID other than OrgId, and that refusal gives the
            // same message as the unreachable server below.
            Fill(creds, ServerUrl, Email, "wrong");
            Assert.Equal(Resources.FAILED_LOGIN_MSG, Await(creds.Login()));
            StopServer();
            Fill(creds, ServerUrl, Email, OrgId);
            Assert.Equal(Resources.FAILED_LOGIN_MSG, Await(creds.Login()));

            // Neither refusal moved the dialog on to the OTP step.
            Assert.True(creds.Visible);
        });
    }
}
