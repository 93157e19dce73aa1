// Stand-in for the game server of the red-gift module: hosts GameServer over HTTP on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace RedGiftServer
{
    public static class Program
    {
        /// <summary>
        /// Serves http://127.0.0.1:PORT/ (PORT: first argument, else env POKER48_SERVER_PORT, else 18480):
        /// every POST body is one message for GameServer.Handle, answered with its reply.
        /// </summary>
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("POKER48_SERVER_PORT");
            var prefix = "http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "18480" : port) + "/";
            var server = new GameServer();
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("[GameServer] listening on " + prefix);
            while (true)
            {
                var context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                // A form-encoded body (Unity's UnityWebRequest.Post(url, string) escapes its data) is unescaped first.
                if (!body.TrimStart().StartsWith("{")) body = Uri.UnescapeDataString(body.Replace('+', ' '));
                var reply = Encoding.UTF8.GetBytes(server.Handle(body));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = reply.Length;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }
    }
}
