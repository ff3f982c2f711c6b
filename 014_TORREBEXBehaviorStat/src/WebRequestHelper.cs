/*
 * Performs one HTTP call described by a Request and turns the outcome into a Response. Parameters
 * are form-encoded once, then sent as the query string for GET or as the body for POST; other
 * methods send none. Where the code can, failures become status codes instead of exceptions: a
 * non-HTTP request object or a missing stream gives NotFound, and no response at all gives
 * BadRequest.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Net;
using System.IO;

namespace TORREBEX.BehaviorStat
{
    internal class WebRequestHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Response Read(Request request)
        {
            var url = request.ServerUrl;
            var requestData = new StringBuilder();
            if (request.Parameters != null)
            {
                for (var i = 0; i < request.Parameters.Count; i++)
                {
                    if (request.IgnoreEmptyParameter)
                    {
                        // Keys are written unencoded; only values pass through UrlEncode with
                        // UTF-8, so "a b" becomes "a+b".
                        if (!request.Parameters.Keys[i].IsEmpty() && !request.Parameters.Get(i).IsEmpty())
                            requestData.Append(
                                $"{request.Parameters.Keys[i]}={System.Web.HttpUtility.UrlEncode(request.Parameters.Get(i), Encoding.UTF8)}&");
                    }
                    else
                    {
                        requestData.Append(
                            $"{request.Parameters.Keys[i]}={System.Web.HttpUtility.UrlEncode(request.Parameters.Get(i), Encoding.UTF8)}&");
                    }
                }

                // Drops the trailing '&' left by the loop, so a=1&b=2& becomes a=1&b=2.
                if (requestData.Length > 1) requestData.Remove(requestData.Length - 1, 1);
            }

            if (request.Method == Method.GET && !string.IsNullOrEmpty(requestData.ToString()))
            {
                url = $"{url}?{requestData}";
            }

            HttpWebRequest webRequest;
            if (url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = null;
                webRequest = WebRequest.Create(url) as HttpWebRequest;
                // HTTPS requests are forced to HTTP/1.0, and the callback reset above is static,
                // so it affects every request in the AppDomain.
                if (webRequest != null) webRequest.ProtocolVersion = HttpVersion.Version10;
            }
            else
            {
                webRequest = WebRequest.Create(url) as HttpWebRequest;
            }

            if (webRequest == null) return new Response(HttpStatusCode.NotFound, "", null);

            webRequest.Proxy = null;
            webRequest.Method = request.Method.ToString();
            // WebHeaderCollection throws ArgumentException if a restricted header such as
            // Content-Type is added this way.
            webRequest.Headers.Add(request.Headers);
            // Timeout is in milliseconds, so calls give up after 10 seconds.
            webRequest.Timeout = 10000;
            if (request.CookieContainer == null)
            {
                // Stored back on the Request so a repeated call with the same object reuses
                // cookies the server set.
                request.CookieContainer = new CookieContainer();
            }

            webRequest.CookieContainer = request.CookieContainer;

            HttpWebResponse webResponse;
            try
            {
                if (webRequest.Method == "POST")
                {
                    webRequest.ContentType = "application/x-www-form-urlencoded";
                    var byteData = Encoding.UTF8.GetBytes(requestData.ToString());
                    webRequest.ContentLength = byteData.Length;
                    using (var nlet = webRequest.GetRequestStream())
                    {
                        nlet.Write(byteData, 0, byteData.Length);
                        nlet.Flush();
                    }
                }

                webResponse = webRequest.GetResponse() as HttpWebResponse;
            }
            catch (WebException ex)
            {
                // HTTP error statuses still carry a response, so their code and body are returned
                // normally; other exception types propagate.
                webResponse = ex.Response as HttpWebResponse;
            }

            if (webResponse == null) return new Response(HttpStatusCode.BadRequest, "", null);
            using (var responseStream = webResponse.GetResponseStream())
            {
                if (responseStream != null)
                {
                    using (var streamReader = new StreamReader(responseStream))
                    {
                        var res = streamReader.ReadToEnd();
                        return new Response(webResponse.StatusCode, res, request.CookieContainer);
                    }
                }
            }

            return new Response(HttpStatusCode.NotFound, "", null);
        }
    }
}
