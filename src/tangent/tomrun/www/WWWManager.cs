/*
 * Starts GET or form POST requests and reports each through a callback once it finishes or its
 * timeout runs out. Both request methods hand the request to one shared coroutine, which polls it
 * each frame, then calls the callback and logs the response text or error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using tangent.tomrun;

namespace tangent.tomrun.www
{
    public class WWWManager : MonoBehaviour
    {
        public delegate void ON_RECEIVE_WWW_MESSAGE(bool bTimeout, UnityEngine.WWW objWWW);

        public static WWWManager Instance;


        private void Awake()
        {
            Instance = this;
        }


        public void RequestWWW_Get(string strURL, ON_RECEIVE_WWW_MESSAGE fnOnReceiveWWWMessage, float fTimeout = float.MaxValue)
        {
            // With the default timeout of float.MaxValue the wait is effectively unbounded.
            WWW www = new WWW(strURL);
            StartCoroutine(WaitForWWW(www, fnOnReceiveWWWMessage, fTimeout));
        }

        public void RequestWWW_Post(string strURL, Dictionary<string, string> dicPost, ON_RECEIVE_WWW_MESSAGE fnOnReceiveWWWMessage, float fTimeout = float.MaxValue)
        {
            WWWForm form = new WWWForm();

            // Each dictionary pair becomes one form field; passing a form makes the request a
            // POST.
            foreach (KeyValuePair<string, string> kv in dicPost)
                form.AddField(kv.Key, kv.Value);

            WWW www = new WWW(strURL, form);
            StartCoroutine(WaitForWWW(www, fnOnReceiveWWWMessage, fTimeout));
        }


        IEnumerator WaitForWWW(WWW www, ON_RECEIVE_WWW_MESSAGE fnOnReceiveWWWMessage, float fTimeout)
        {
            // Starts true, so a timeout of zero or less skips the loop and reports a timeout at
            // once.
            bool bTimeout = true;

            while (fTimeout > 0.0f)
            {
                if (www.isDone)
                {
                    bTimeout = false;
                    break;
                }

                // Subtracts the real time of the frame, so the timeout lasts its seconds at any
                // frame rate and while the game is paused.
                fTimeout -= Time.unscaledDeltaTime;
                yield return null;
            }

            // On timeout the same, possibly unfinished WWW object is passed, so callers need to
            // check bTimeout before reading it.
            fnOnReceiveWWWMessage(bTimeout, www);

            if (string.IsNullOrEmpty(www.error))
                Debug.Log("From Web-Server : " + www.text);
            else
                Debug.Log("WWW received error : " + www.error);
        }
    }
}
