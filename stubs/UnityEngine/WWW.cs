// Stand-in for the Unity engine (UnityEngine): WWW downloads only from this machine: a file:// URL,
// or an http URL on the loopback address. Any other address ends at once with an error.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        readonly Task<string> mTask;

        public WWW(string url)
        {
            Uri uri = new Uri(url);
            if (uri.IsFile)
            {
                mTask = File.Exists(uri.LocalPath) ? Task.FromResult(File.ReadAllText(uri.LocalPath))
                    : Task.FromException<string>(new FileNotFoundException(uri.LocalPath));
            }
            else if (uri.IsLoopback)
            {
                mTask = new HttpClient().GetStringAsync(uri);
            }
            else
            {
                mTask = Task.FromException<string>(new WebException("only this machine is reachable: " + url));
            }
        }

        public bool isDone
        {
            get { return mTask.IsCompleted; }
        }

        public string text
        {
            get { return mTask.IsCompletedSuccessfully ? mTask.Result : ""; }
        }
    }
}
