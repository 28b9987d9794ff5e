/*
 * Runs a console demo inside an ASP.NET application hosted on the current folder. From three
 * arguments it prints the first with sensitive words replaced and cut to 30 characters, then each
 * URL in it and the public key. Last, it prints whether the third argument passes a captcha
 * challenge whose answer is the second.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Selravan.YouYTube.Stubs;
using Selravan.YouYTube.Utility;

namespace Selravan.YouYTube.Example
{
    /// <summary>
    /// Hosts the site in the current folder and runs every job in a request. Arguments: a text, a
    /// captcha's answer and the typed answer.
    /// </summary>
    public class Program : MarshalByRefObject
    {
        public static void Main(string[] args)
        {
            // The host returns a proxy into the new application domain, so Run executes there;
            // this is why Program is a MarshalByRefObject.
            var site = (Program)ApplicationHost.CreateApplicationHost(typeof(Program), "/", Directory.GetCurrentDirectory());
            site.Run(args);
        }

        public void Run(string[] args)
        {
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", TextWriter.Null));
            int port = WebRequest.DefaultWebProxy.GetProxy(new Uri("http://example.org/")).Port;
            using (var service = new ReCaptchaVerifyService(port, TReCaptcha.PrivateKey))
            {
                string challenge = service.Issue(args[1]);
                Console.WriteLine(TSensitiveWordManager.Repleace(args[0]).LimitLength(30));
                foreach (Match link in TRegexUtility.Url.Matches(args[0]))
                {
                    Console.WriteLine(link.Value);
                }
                Console.WriteLine(TReCaptcha.PublicKey);
                Console.WriteLine(TReCaptcha.Verify(challenge, args[2]));
            }
        }
    }
}
