/*
 * Tests the sensitive-word filter and reCAPTCHA verification inside a hosted ASP.NET application.
 * TSite builds that application once for the test class, seeds its database with two words, and
 * runs each test body in the application's domain under a fresh HttpContext. The verify tests
 * start the local verify service on the proxy port and issue challenges from it.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;
using Selravan.YouYTube.Data;
using Selravan.YouYTube.Stubs;
using Selravan.YouYTube.Utility;
using Xunit;

namespace Selravan.YouYTube.Tests
{
    public class TWebTests
    {
        private static readonly TSite Site = TSite.Create();

        [Fact]
        public void RepleaceReplacesEveryWordOfTheDatabase()
        {
            // The two rows seeded in CreateDatabase map bad to *** and worse to #####.
            Assert.Equal("a *** b ##### c", Site.Run(() => TSensitiveWordManager.Repleace("a bad b worse c")));
        }

        [Fact]
        public void VerifyIsTrueOnlyForTheRightAnswer()
        {
            Assert.Equal(new[] { true, false }, Site.Run(VerifyAnswers));
        }

        [Fact]
        public void VerifyIsFalseWhenNothingListens()
        {
            // No service is started here, and xUnit runs a class's tests one at a time, so any
            // service from VerifyAnswers has been disposed.
            Assert.False((bool)Site.Run(() => TReCaptcha.Verify("none", "abc")));
        }

        private static object VerifyAnswers()
        {
            int port = WebRequest.DefaultWebProxy.GetProxy(new Uri("http://example.org/")).Port;
            using (var service = new ReCaptchaVerifyService(port, TReCaptcha.PrivateKey))
            {
                return new[] { TReCaptcha.Verify(service.Issue("abc"), "abc"), TReCaptcha.Verify(service.Issue("abc"), "abd") };
            }
        }
    }

    /// <summary>
    /// The tests' web server: an ASP.NET application over the build folder, running each job in a
    /// request as a page does.
    /// </summary>
    public class TSite : MarshalByRefObject
    {
        public static TSite Create()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Directory.CreateDirectory("bin");
            Directory.CreateDirectory("App_Data");
            File.Delete("App_Data/yyt.db");
            // The hosted domain loads assemblies from bin, so the build's DLLs, this test assembly
            // included, are copied there, replacing older copies.
            foreach (string dll in Directory.GetFiles(".", "*.dll"))
            {
                File.Copy(dll, "bin/" + Path.GetFileName(dll), true);
            }
            var site = (TSite)ApplicationHost.CreateApplicationHost(typeof(TSite), "/", Directory.GetCurrentDirectory());
            site.Run(CreateDatabase);
            return site;
        }

        private static object CreateDatabase()
        {
            using (var db = new TDataContext())
            {
                db.ExecuteCommand(File.ReadAllText("TSensitiveWord.sql"));
                // ExecuteCommand sends the four values as parameters, and the row count it returns
                // comes back through Run and is discarded by Create.
                return db.ExecuteCommand("INSERT INTO TSensitiveWord VALUES ({0}, {1}), ({2}, {3})", "bad", "***", "worse", "#####");
            }
        }

        /// <summary>
        /// Called through the proxy, this runs in the hosted domain, so the job and its object
        /// result cross the domain boundary.
        /// </summary>
        public object Run(Func<object> job)
        {
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", TextWriter.Null));
            return job();
        }
    }
}
