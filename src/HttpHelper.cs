/*
 * Posts JSON to the content server on a thread-pool task and reports the outcome on the caller's
 * synchronization context. A request fails when it throws, when its body parses to no
 * ResponseModel, or when the model's code is not 0. Only then is the optional tip shown and the
 * error callback run. Every callback goes through Dispatch, which logs rather than rethrows
 * anything a callback throws.
 */
using DalviTraManager;
using DalviTraManager.QjConfig;
using DalviTraTools;
using fastJSON;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DalviTra
{
    /// <summary>
    /// 向内容服务器发送请求；回调在调用者的同步上下文（界面线程）上执行
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// One client is shared by all requests so connections are reused. A request that takes
        /// over 60 seconds ends with an exception that is caught below.
        /// </summary>
        internal static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        /// <param name="showErrorTip">失败时提示错误信息</param>
        /// <param name="withToken">携带账号令牌</param>
        public static void Post(HttpRequestParam param, Action<string, ResponseModel> success, Action<string> error, bool showErrorTip = false, bool withToken = true)
        {
            // Adapter for callers that only want the failure message; the response is dropped.
            Post(param, success, (msg, response) => error?.Invoke(msg), showErrorTip, withToken);
        }

        /// <param name="showErrorTip">失败时提示错误信息</param>
        /// <param name="withToken">携带账号令牌</param>
        public static void Post(HttpRequestParam param, Action<string, ResponseModel> success, Action<string, ResponseModel> error, bool showErrorTip, bool withToken)
        {
            // Captured on the calling thread before Task.Run. On the WPF UI thread this is its
            // dispatcher context, so the callbacks come back to that thread.
            var context = SynchronizationContext.Current;
            Task.Run(async () =>
            {
                string text = null;
                string fail = null;
                ResponseModel response = null;
                try
                {
                    // The trailing slash is trimmed so a Path starting with "/" yields one slash,
                    // e.g. "base/" + "/api/x" gives "base/api/x". A null ServerUrl throws here and
                    // is reported as a failure with the exception message.
                    var request = new HttpRequestMessage(HttpMethod.Post, GlobalConfig.ServerUrl.TrimEnd('/') + param.Path)
                    {
                        Content = new StringContent(JSON.ToJSON(param.Params), Encoding.UTF8, "application/json")
                    };
                    // The token header is added only when the caller asks for it and UserInfo
                    // reports a login.
                    if (withToken && UserInfo.IfLogin)
                    {
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", UserInfo.Token.access_token);
                    }
                    // ConfigureAwait(false) keeps the rest of the work on pool threads; only the
                    // final callbacks use the captured context.
                    using (var reply = await Client.SendAsync(request).ConfigureAwait(false))
                    {
                        text = await reply.Content.ReadAsStringAsync().ConfigureAwait(false);
                        response = JSON.ToObject<ResponseModel>(text);
                        if (response == null)
                        {
                            // When parsing yields null, the HTTP status number becomes the
                            // message, e.g. "502".
                            fail = ((int)reply.StatusCode).ToString();
                        }
                        else if (response.code != 0)
                        {
                            // A non-zero code fails with the server's msg, or with the code as
                            // text when msg is null, e.g. code 401 with no msg gives "401".
                            fail = response.msg ?? response.code.ToString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Network errors, timeouts and parse exceptions all end here, and only their
                    // message is passed on.
                    fail = ex.Message;
                }
                Dispatch(context, () =>
                {
                    if (fail == null)
                    {
                        success?.Invoke(text, response);
                        return;
                    }
                    if (showErrorTip)
                    {
                        TipManager.Tips(fail);
                    }
                    error?.Invoke(fail, response);
                });
            });
        }

        /// <summary>
        /// 在 context 上执行 action；没有 context 时直接执行
        /// </summary>
        internal static void Dispatch(SynchronizationContext context, Action action)
        {
            // An exception thrown by a callback is logged and swallowed, so a failing success
            // callback never reaches the error callback.
            SendOrPostCallback run = _ =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    LogHelper.Log(ex);
                }
            };
            if (context != null)
            {
                // Post queues the callback without blocking the pool thread.
                context.Post(run, null);
            }
            else
            {
                // With no context, e.g. when Post was called from a pool thread, the callbacks run
                // on the thread that finished the request.
                run(null);
            }
        }
    }
}
