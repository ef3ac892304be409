// Stand-in for the enrollment server, the sign-in service that the login dialog talks to, which
// can't be had here. It accepts one account, prints each one-time code on its console in place of
// the email, and serves a blank placeholder logo.
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs
{
    public class EnrollmentServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Random random = new Random();
        private readonly string orgId;
        private readonly string orgName;
        private readonly string email;
        private readonly byte[] logo;
        private string code;

        public EnrollmentServer(int port, string orgId, string orgName, string email)
        {
            this.orgId = orgId;
            this.orgName = orgName;
            this.email = email;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            using (Bitmap bitmap = new Bitmap(100, 76))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                logo = stream.ToArray();
            }
        }

        public static void Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.WriteLine("Usage: EnrollmentServer.exe PORT ORG_ID ORG_NAME EMAIL");
                return;
            }
            new EnrollmentServer(int.Parse(args[0]), args[1], args[2], args[3]).Start();
            Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 400;
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/logo.png")
            {
                Write(response, "image/png", logo);
                return;
            }
            JObject body;
            using (StreamReader reader = new StreamReader(request.InputStream))
            {
                body = JObject.Parse(reader.ReadToEnd());
            }
            if ((string)body["orgId"] != orgId || (string)body["email"] != email)
            {
                response.StatusCode = 401;
                return;
            }
            JObject answer;
            switch (request.Url.AbsolutePath)
            {
                case "/login":
                    NewCode();
                    answer = new JObject
                    {
                        ["loginResponse"] = new JObject
                        {
                            ["OrgName"] = orgName,
                            ["OrgLogo"] = new Uri(request.Url, "/logo.png").ToString()
                        }
                    };
                    break;
                case "/otp/resend":
                    NewCode();
                    answer = new JObject { ["sent"] = true };
                    break;
                case "/otp/confirm":
                    if (code == null || (string)body["otp"] != code)
                    {
                        response.StatusCode = 401;
                        return;
                    }
                    code = null; // used once
                    answer = new JObject { ["confirmed"] = true };
                    break;
                default:
                    response.StatusCode = 404;
                    return;
            }
            Write(response, "application/json", Encoding.UTF8.GetBytes(answer.ToString()));
        }

        private void NewCode()
        {
            code = random.Next(0, 1000000).ToString("D6");
            Console.WriteLine("OTP for " + email + ": " + code);
        }

        private static void Write(HttpListenerResponse response, string contentType, byte[] data)
        {
            response.ContentType = contentType;
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
        }
    }
}
