// Stand-in for the Unity engine (not the engine itself): WWW does a real HTTP GET on a background task, and
// AndroidJavaClass calls the stand-in class whose full name is the Java class name.
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient sClient = new HttpClient();
        private readonly Task mTask;

        public WWW(string url)
        {
            Debug.Log("[http] GET " + url);
            mTask = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await sClient.GetAsync(url))
                    {
                        bytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
        }

        public bool isDone { get { return mTask.IsCompleted; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // Sized from the PNG header; anything else gives Unity's 8x8 stand-in texture.
        public Texture2D texture
        {
            get
            {
                bool png = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
            }
        }

        private int BigEndian(int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }

        public void Dispose() { }
    }

    public class AndroidJavaClass
    {
        private readonly string mClassName;

        public AndroidJavaClass(string className) { mClassName = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(mClassName)).FirstOrDefault(t => t != null);
            MethodInfo method = type == null ? null : type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            // Where Unity raises an exception for a Java class or static method it cannot find,
            // this stub only prints the call and returns.
            if (method == null) Debug.Log("[java] " + mClassName + "." + methodName + "()");
            else method.Invoke(null, args.Length == 0 ? null : args);
        }
    }
}
