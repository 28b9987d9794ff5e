// Stand-in for the reCAPTCHA verify service, for the tests and the example: an HTTP server on
// 127.0.0.1 that TReCaptcha reaches as its proxy. It issues challenges and checks the answers.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web;

namespace Selravan.YouYTube.Stubs
{
    public class ReCaptchaVerifyService : IDisposable
    {
        private readonly TcpListener listener;
        private readonly string privateKey;
        private readonly ConcurrentDictionary<string, string> answers = new ConcurrentDictionary<string, string>();

        public ReCaptchaVerifyService(int port, string privateKey)
        {
            this.privateKey = privateKey;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Returns the id of a new challenge with the given answer.
        /// </summary>
        public string Issue(string answer)
        {
            string challenge = Guid.NewGuid().ToString("N");
            answers[challenge] = answer;
            return challenge;
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        Answer(client.GetStream());
                    }
                }
            }
            catch (SocketException)
            {
                // Dispose stopped the listener.
            }
        }

        /// <summary>
        /// Any request gets a verify reply here, because the request line, the path and every
        /// header but Content-Length are ignored; the public reCAPTCHA service answers verification
        /// only at its verify endpoint.
        /// </summary>
        private void Answer(Stream stream)
        {
            var reader = new StreamReader(stream);
            int length = 0;
            string line;
            while (!String.IsNullOrEmpty(line = reader.ReadLine()))
            {
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                { length = Int32.Parse(line.Substring(15)); }
            }
            var body = new char[length];
            reader.ReadBlock(body, 0, length);
            var form = HttpUtility.ParseQueryString(new string(body));

            string answer;
            string reply = form["privatekey"] != privateKey ? "false\ninvalid-site-private-key"
                : answers.TryRemove(form["challenge"] ?? "", out answer) && answer == form["response"] ? "true"
                : "false\nincorrect-captcha-sol";
            var writer = new StreamWriter(stream);
            writer.Write("HTTP/1.0 200 OK\r\nContent-Length: {0}\r\n\r\n{1}", reply.Length, reply);
            writer.Flush();
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
