using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Zalrevik
{
    /// <summary>
    /// Performs a blocking GET and returns the whole body decoded as UTF-8.
    /// </summary>
    internal class WechatRestTemplate
    {
        private int _timeout = 10;

        public string GetForString(string url, IDictionary<string, object> uriVariables)
        {
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
            // HttpWebRequest.Timeout is measured in milliseconds, so the value of 10 means 10 ms.
            request.Timeout = this._timeout;
            request.Method = "";

            HttpWebResponse response = (HttpWebResponse) request.GetResponse();
            Stream stream = response.GetResponseStream();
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
