/*
 * Sends form posts and plain gets to the web API on a thread-pool task, and brings each result
 * back to the main thread through a locked queue that Update drains. The public helpers only pick
 * the url and form fields. Send builds the request, attaches the stored cookie, and turns any
 * outcome into a ResponseData whose errorCode is the HTTP status on a failed status, -1 on an
 * exception and 0 otherwise. A new session cookie is queued ahead of the callback of the same
 * reply, so that callback already sees it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BaseCallBack;
using UnityEngine;

namespace BaseConnect
{
    /// <summary>
    /// The web API client: each call goes over HTTP off the main thread and its callback runs on
    /// the main thread, in Update. The session cookie the server sets is kept in Cookies and sent
    /// back with every call.
    /// </summary>
    public class MyConnector : MonoBehaviour
    {
        public static MyConnector instance;

        public string Cookies = string.Empty;

        /// <summary>
        /// Cookies are handled by hand through the Cookie and Set-Cookie headers, so the handler's
        /// own cookie container is turned off; this one client serves every call.
        /// </summary>
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false });
        private readonly Queue<Action> callbacks = new Queue<Action>();

        private void Awake()
        {
            instance = this;
        }

        private void Update()
        {
            while (true)
            {
                Action callback;
                // The lock covers only the dequeue, and the callback runs outside it, so worker
                // threads can keep enqueuing while a callback runs.
                lock (callbacks)
                {
                    if (callbacks.Count == 0)
                    {
                        return;
                    }
                    callback = callbacks.Dequeue();
                }
                callback();
            }
        }

        public void GetDataNoParam(string url, ResponseCallback callback)
        {
            Send(url, null, callback);
        }

        public void Login(string url, string userName, string passWord, string captcha, ResponseCallback callback)
        {
            Send(url, new Dictionary<string, string> { { "UserName", userName }, { "PassWord", passWord }, { "Captcha", captcha } }, callback);
        }

        public void Register(string url, string userName, string passWord, string captcha, ResponseCallback callback)
        {
            // Sends the same fields as Login; only the url tells the server which action is meant.
            Send(url, new Dictionary<string, string> { { "UserName", userName }, { "PassWord", passWord }, { "Captcha", captcha } }, callback);
        }

        public void LoginFacebook(string url, string token, ResponseCallback callback)
        {
            Send(url, new Dictionary<string, string> { { "AccessToken", token } }, callback);
        }

        public void UpdateNickName(string url, string nickName, ResponseCallback callback)
        {
            Send(url, new Dictionary<string, string> { { "NickName", nickName } }, callback);
        }

        public void CreateIapOrder(string productId, ResponseCallback callback)
        {
            Send(CONFIG.CREATE_IAP_ORDER, new Dictionary<string, string> { { "ProductId", productId } }, callback);
        }

        /// <summary>
        /// Hands the app store's receipt of a paid order to the web API, which credits the gold.
        /// </summary>
        public void ConfirmIapOrder(string transId, string receipt, ResponseCallback callback)
        {
            Send(CONFIG.CONFIRM_IAP_ORDER, new Dictionary<string, string> { { "TransId", transId }, { "Receipt", receipt } }, callback);
        }

        /// <summary>
        /// A GET without a form, a POST with one.
        /// </summary>
        private void Send(string url, Dictionary<string, string> form, ResponseCallback callback)
        {
            HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null)
            {
                request.Content = new FormUrlEncodedContent(form);
            }
            if (!string.IsNullOrEmpty(Cookies))
            {
                request.Headers.Add("Cookie", Cookies);
            }
            Task.Run(async () =>
            {
                ResponseData response = new ResponseData();
                try
                {
                    HttpResponseMessage reply = await client.SendAsync(request);
                    // The body is read before the status is checked, so a reply with a failed
                    // status still carries the server's body in data.
                    response.data = await reply.Content.ReadAsStringAsync();
                    if (reply.Headers.TryGetValues("Set-Cookie", out IEnumerable<string> cookies))
                    {
                        // Only the first Set-Cookie header is kept, cut at the first ';':
                        // "sid=abc; Path=/" becomes "sid=abc".
                        string cookie = cookies.First().Split(';')[0];
                        lock (callbacks)
                        {
                            // Cookies is written through the queue so it changes only on the main
                            // thread, where Send reads it.
                            callbacks.Enqueue(() => Cookies = cookie);
                        }
                    }
                    if (!reply.IsSuccessStatusCode)
                    {
                        response.errorCode = (int)reply.StatusCode;
                        response.errorMessage = reply.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    response.errorCode = -1;
                    response.errorMessage = e.Message;
                }
                lock (callbacks)
                {
                    callbacks.Enqueue(() => callback(response));
                }
            });
        }
    }
}
