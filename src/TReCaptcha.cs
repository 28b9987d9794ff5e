/*
 * Reads the reCAPTCHA key pair from application settings and checks a user's answer by posting it,
 * with the caller's IP address, to the verification service. Only a first response line of exactly
 * "true" counts as a pass.
 */
using System;
using System.Net;
using System.Text;
using System.Web;

namespace Selravan.YouYTube.Utility
{
    public class TReCaptcha
    {
        private const string ReCaptchaPrivateKey = "recaptcha.privatekey";
        private const string ReCaptchaPublicKey = "recaptcha.publickey";
        private const string ServiceUrl = "http://api-verify.recaptcha.net/verify";

        public static string PrivateKey
        {
            get { return System.Configuration.ConfigurationManager.AppSettings[ReCaptchaPrivateKey]; }
        }

        public static string PublicKey
        {
            get { return System.Configuration.ConfigurationManager.AppSettings[ReCaptchaPublicKey]; }
        }

        /// <summary>
        /// Returns false rather than throwing on any failure, such as no current HttpContext, a
        /// network error or the 30-second timeout, so callers cannot tell a wrong answer from an
        /// unreachable service.
        /// </summary>
        public static bool Verify(string challenge, string response)
        {
            try
            {
                string remoteIp = HttpContext.Current.Request.UserHostAddress;
                // Each value is URL-encoded so characters such as & or = in the user's answer
                // cannot split or add form fields.
                string postData = String.Format("privatekey={0}&remoteip={1}&challenge={2}&response={3}",
                    HttpUtility.UrlEncode(PrivateKey),
                    HttpUtility.UrlEncode(remoteIp),
                    HttpUtility.UrlEncode(challenge),
                    HttpUtility.UrlEncode(response));

                byte[] bytes = Encoding.ASCII.GetBytes(postData);

                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(ServiceUrl);
                request.Method = "POST";
                request.ProtocolVersion = HttpVersion.Version10;
                request.Timeout = 30000;
                request.UserAgent = "reCAPTCHA/ASP.NET";
                request.ContentType = "application/x-www-form-urlencoded";

                using (var requestStream = request.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }

                using (var streamReader = new System.IO.StreamReader(request.GetResponse().GetResponseStream()))
                {
                    // Only the first line carries the verdict; any later lines are not read.
                    return streamReader.ReadLine() == "true";
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
