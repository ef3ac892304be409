using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Helper
{
    /// <summary>
    /// The organization the enrollment server names at login; OrgLogo is the address of its logo.
    /// </summary>
    public class LoginResponse
    {
        public string OrgName;

        public string OrgLogo;
    }

    /// <summary>
    /// The enrollment server's answer to a login.
    /// </summary>
    public class LoginResponseDetail
    {
        public LoginResponse loginResponse;
    }

    /// <summary>
    /// Calls to the enrollment server, JSON over HTTP, at the address the user typed as Enrollment
    /// URL. Each call gives null when the server can't be reached or answers with an error.
    /// </summary>
    public static class ApiCallHelper
    {
        private static string serverUrl;
        private static string email;
        private static string orgId;

        public static LoginResponseDetail LoginResponseDetail { get; private set; }

        /// <summary>
        /// Keeps the server and the account for the OTP calls that follow.
        /// </summary>
        public static async Task<LoginResponseDetail> Login(string serverUrl, string email, string orgId)
        {
            ApiCallHelper.serverUrl = serverUrl.TrimEnd('/');
            ApiCallHelper.email = email;
            ApiCallHelper.orgId = orgId;

            string result = await Post("login", null);
            if (result == null)
            {
                return null;
            }
            LoginResponseDetail = JsonConvert.DeserializeObject<LoginResponseDetail>(result);
            return LoginResponseDetail;
        }

        public static Task<string> ConfirmOTP(string otp)
        {
            return Post("otp/confirm", otp);
        }

        public static Task<string> ResendOTP()
        {
            return Post("otp/resend", null);
        }

        private static async Task<string> Post(string path, string otp)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string json = JsonConvert.SerializeObject(new { orgId, email, otp });
                    HttpResponseMessage response = await client.PostAsync(serverUrl + "/" + path, new StringContent(json, Encoding.UTF8, "application/json"));
                    return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
