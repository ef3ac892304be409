using Stubs;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace SelmeTor.Tests
{
    /// <summary>
    /// Runs the tests one at a time on one UI thread, the only one whose awaits Mono's
    /// WindowsFormsSynchronizationContext resumes, and closes what each test leaves open.
    /// </summary>
    public abstract class UiTest
    {
        protected const string OrgId = "acme";
        protected const string OrgName = "Acme Corp";
        protected const string Email = "jo@acme.test";

        private static readonly StringWriter serverConsole = new StringWriter();
        private EnrollmentServer server;
        protected string ServerUrl;

        private static readonly BlockingCollection<Action> uiThread = new BlockingCollection<Action>();

        static UiTest()
        {
            Console.SetOut(serverConsole);
            // Mono, unlike .NET Framework, sends loopback requests to the proxy that http_proxy
            // names; the stand-in listens on loopback.
            Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1");
            // A UI thread that can't open the display fails every test at once, instead of
            // leaving each to wait out its minute.
            ExceptionDispatchInfo startError = null;
            ManualResetEventSlim started = new ManualResetEventSlim();
            Thread thread = new Thread(() =>
            {
                try
                {
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                }
                catch (Exception e)
                {
                    startError = ExceptionDispatchInfo.Capture(e);
                    return;
                }
                finally
                {
                    started.Set();
                }
                foreach (Action test in uiThread.GetConsumingEnumerable())
                {
                    test();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            started.Wait();
            startError?.Throw();
        }

        protected void Run(Action test)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            uiThread.Add(() =>
            {
                try
                {
                    test();
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    CloseAll();
                    done.Set();
                }
            });
            Assert.True(done.Wait(TimeSpan.FromMinutes(1)), "The test did not end. Open windows: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)));
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        protected void StartServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new EnrollmentServer(port, OrgId, OrgName, Email);
            server.Start();
            ServerUrl = "http://127.0.0.1:" + port;
        }

        protected void StopServer()
        {
            server.Stop();
        }

        /// <summary>The code the stand-in printed last, in place of the email.</summary>
        protected static string LatestCode()
        {
            return Regex.Matches(serverConsole.ToString(), @"OTP for \S+: (\d{6})").Cast<Match>().Last().Groups[1].Value;
        }

        protected static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        protected static bool Pump(Func<bool> until)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!until() && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return until();
        }

        /// <summary>
        /// Runs Program.Main with args, hands the first window it shows to look, then closes that
        /// window if look left it open.
        /// </summary>
        protected static Form StartProgram(string[] args, Action<Form> look)
        {
            Form shown = null;
            WhenShown<Form>(form =>
            {
                shown = form;
                look(form);
            });
            typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { args });
            return shown;
        }

        /// <summary>Hands the first visible window of type T to look, then closes it.</summary>
        protected static void WhenShown<T>(Action<T> look) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                {
                    return;
                }
                timer.Stop();
                look(form);
                if (!form.IsDisposed)
                {
                    form.Close();
                }
            };
            timer.Start();
        }

        protected static T Await<T>(Task<T> task)
        {
            Assert.True(Pump(() => task.IsCompleted));
            return task.Result;
        }

        protected static LoginDialog ShowLoginDialog()
        {
            LoginDialog dialog = new LoginDialog();
            dialog.Show();
            Application.DoEvents();
            return dialog;
        }

        protected static void Fill(UserControlLoginCreds creds, string url, string email, string orgId)
        {
            TextBox[] boxes = creds.Controls.OfType<TextBox>().ToArray();
            boxes[0].Text = url;
            boxes[1].Text = email;
            boxes[2].Text = orgId;
        }

        /// <summary>A dialog whose credentials the stand-in accepted, at its OTP step.</summary>
        protected UserControlLoginConfirmation LoginToOtpStep(LoginDialog dialog)
        {
            StartServer();
            UserControlLoginCreds creds = Find<UserControlLoginCreds>(dialog, "userControlLoginCreds1");
            Fill(creds, ServerUrl, Email, OrgId);
            creds.Controls.OfType<Button>().First().PerformClick();
            UserControlLoginConfirmation confirmation = Find<UserControlLoginConfirmation>(dialog, "userControlLoginConfirmation1");
            Pump(() => confirmation.Visible);
            return confirmation;
        }

        private void CloseAll()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
                form.Dispose();
            }
            // LoginDialog never leaves this static event; a dialog of one test must not hear the next.
            typeof(UserControlLoginCreds).GetField("LoginSuccess", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            server?.Stop();
            // Mono keeps an owned mutex, disposed or not, while its thread lives, and this thread
            // lives on: release it, and collect the handle a second dialog drops undisposed.
            Mutex mutex;
            if (Mutex.TryOpenExisting(typeof(Program).Assembly.GetName().Name, out mutex))
            {
                try
                {
                    while (true)
                    {
                        mutex.ReleaseMutex();
                    }
                }
                catch (ApplicationException)
                {
                }
                mutex.Dispose();
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
