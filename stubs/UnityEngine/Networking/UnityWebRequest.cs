// Stand-in for UnityEngine.Networking.UnityWebRequest (GET only, as the scripts use it): a real HTTP
// request (see WebRequests.cs) started by Send, whose AsyncOperation a coroutine waits on. As in Unity
// of that time, isError is true only when no answer came; an HTTP error status still counts as an answer.
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        Task<WebRequests.Response> m_task;

        UnityWebRequest(string url) => this.url = WebRequests.Normalize(url);

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public string url { get; }

        public AsyncOperation Send()
        {
            var op = new AsyncOperation();
            m_task = WebRequests.Send(url, null);
            m_task.ContinueWith(t => op.isDone = true, TaskContinuationOptions.ExecuteSynchronously);
            return op;
        }

        WebRequests.Response Response => m_task != null && m_task.IsCompleted ? m_task.Result : null;

        public bool isError => Response != null && Response.networkError;
        public string error => Response?.error;
        public string GetResponseHeader(string name) => Response != null && Response.headers.TryGetValue(name, out string value) ? value : null;
    }
}
