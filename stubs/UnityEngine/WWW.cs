// Stand-in for UnityEngine.WWW and UnityEngine.WWWForm: a GET, or a POST of the form's fields as
// application/x-www-form-urlencoded, done for real over HTTP (see Networking/WebRequests.cs for the
// host map). A coroutine that yields the WWW waits until it is done.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW : CustomYieldInstruction
    {
        readonly Task<WebRequests.Response> m_task;

        public WWW(string url) => m_task = WebRequests.Send(url, null);
        public WWW(string url, WWWForm form) => m_task = WebRequests.Send(url, new FormUrlEncodedContent(form.fields));

        public bool isDone => m_task.IsCompleted;
        public override bool keepWaiting => !isDone;

        /// <summary>null until done and when the request succeeded.</summary>
        public string error => isDone ? m_task.Result.error : null;

        /// <summary>Empty until done.</summary>
        public string text => isDone ? System.Text.Encoding.UTF8.GetString(m_task.Result.bytes) : "";
    }
}
