// Stand-in for the game server of the red-gift module: hosts GameServer over HTTP on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace RedGiftServer
{
    public static class Program
    {
        /// <summary>The image every GET answers: the avatar the WeChat stand-in gives its user (a 16x16 PNG).</summary>
        public static readonly byte[] Avatar = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAFklEQVR42mPQPchAEmIY1TCqYfhqAAC1ZO4BaPKCrQAAAABJRU5ErkJggg==");

        /// <summary>
        /// Serves http://127.0.0.1:PORT/ (PORT: first argument, else env POKER48_SERVER_PORT, else 18480):
        /// every POST body is one message for GameServer.Handle, answered with its reply; every GET answers the avatar image.
        /// </summary>
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("POKER48_SERVER_PORT");
            Start(new GameServer(), string.IsNullOrEmpty(port) ? "18480" : port);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        /// <summary>Starts serving on a background thread (tests use this in-process).</summary>
        public static void Start(GameServer server, string port)
        {
            var prefix = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("[GameServer] listening on " + prefix);
            new System.Threading.Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                    if (context.Request.HttpMethod == "GET")
                    {
                        Send(context, "image/png", Avatar);
                        continue;
                    }
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                    string answer;
                    lock (server) answer = server.Handle(body);
                    Send(context, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(answer));
                }
            }) { IsBackground = true }.Start();
        }

        private static void Send(HttpListenerContext context, string contentType, byte[] reply)
        {
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }
}
