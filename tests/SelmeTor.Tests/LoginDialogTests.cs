/*
 * Starts the program through its entry point, or shows LoginDialog directly, to check which window
 * appears. With no arguments the credentials step shows; -skiplogin opens MimeTro instead; the
 * last button of the credentials step closes the dialog; and a second dialog closes itself while
 * the first is open.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SelmeTor.Tests
{
    public class LoginDialogTests : UiTest
    {
        [Fact]
        public void Start_ShowsCredentialsStep() => Run(() =>
        {
            // confirmationShown starts true, so the assertion fails if the callback never ran.
            bool credsShown = false, confirmationShown = true;
            Form shown = StartProgram(new string[0], form =>
            {
                credsShown = Find<UserControlLoginCreds>(form, "userControlLoginCreds1").Visible;
                confirmationShown = Find<UserControlLoginConfirmation>(form, "userControlLoginConfirmation1").Visible;
            });

            Assert.IsType<LoginDialog>(shown);
            Assert.True(credsShown);
            Assert.False(confirmationShown);
        });

        [Fact]
        public void SkipLogin_OpensMimeTro() => Run(() =>
        {
            Assert.IsType<MimeTro>(StartProgram(new[] { "-skiplogin" }, form => { }));
        });

        [Fact]
        public void Cancel_EndsProgram() => Run(() =>
        {
            bool closed = false;
            StartProgram(new string[0], form =>
            {
                // The last button is taken as the cancel button. LoginToOtpStep takes the first as
                // login, so reordering the buttons breaks both.
                Find<UserControlLoginCreds>(form, "userControlLoginCreds1").Controls.OfType<Button>().Last().PerformClick();
                closed = form.IsDisposed;
            });

            Assert.True(closed);
        });

        [Fact]
        public void SecondDialog_ClosesItself() => Run(() =>
        {
            ShowLoginDialog();
            LoginDialog second = ShowLoginDialog();

            // Pump gives the second dialog up to five seconds to close itself.
            Assert.True(Pump(() => second.IsDisposed));
        });
    }
}
