// Stand-in for Unity's WWW: a download over the stand-in UnityWebRequest (loopback hosts only, as there), waited for
// by yielding it from a coroutine. texture is a blank placeholder the size of a PNG's header, else 8x8 (art is not drawn).
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private readonly UnityWebRequest request;
        private Texture2D m_Texture;

        public WWW(string url)
        {
            this.url = url;
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public string url { get; }
        public bool isDone { get { return request.isDone; } }
        public string error { get { return request.error; } }
        public override bool keepWaiting { get { return !isDone; } }

        // Nothing native is held here to free.
        public void Dispose() { }

        public Texture2D texture
        {
            get
            {
                if (!isDone || error != null) return null;
                if (m_Texture == null)
                {
                    byte[] b = request.downloadHandler.data;
                    bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                    m_Texture = new Texture2D(png ? b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19] : 8, png ? b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] : 8);
                    m_Texture.name = url;
                }
                return m_Texture;
            }
        }
    }
}
