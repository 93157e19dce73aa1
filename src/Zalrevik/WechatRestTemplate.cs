using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Zalrevik
{
    /// <summary>
    /// Performs a blocking GET, with uriVariables as the query, and returns the whole body decoded
    /// as UTF-8.
    /// </summary>
    internal class WechatRestTemplate
    {
        private int _timeout = 10;

        public string GetForString(string url, IDictionary<string, object> uriVariables)
        {
            var query = new StringBuilder();
            foreach (var variable in uriVariables)
            {
                query.Append(query.Length == 0 ? "?" : "&").Append(variable.Key).Append('=')
                    .Append(System.Uri.EscapeDataString(System.Convert.ToString(variable.Value)));
            }

            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url + query);
            // _timeout is in seconds; HttpWebRequest.Timeout is measured in milliseconds.
            request.Timeout = this._timeout * 1000;
            request.Method = "GET";

            // Disposed when the method ends, so an error while reading still closes them.
            using HttpWebResponse response = (HttpWebResponse) request.GetResponse();
            using Stream stream = response.GetResponseStream();
            byte[] buffer = new byte[2048];
            MemoryStream memoryStream = new MemoryStream();
            int receivedBytes = -1;
            // Copies the body in 2048-byte chunks until Read returns 0.
            while ((receivedBytes = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                memoryStream.Write(buffer, 0, receivedBytes);
            }

            // Takes the buffered bytes before the streams are closed.
            byte[] receivedData = memoryStream.ToArray();
            stream.Close();
            response.Close();
            memoryStream.Close();
            request.Abort();
            
            return Encoding.UTF8.GetString(receivedData);
        }
    }
}
