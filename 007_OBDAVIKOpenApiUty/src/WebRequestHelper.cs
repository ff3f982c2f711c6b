/*
 * Sends an IRequest through HttpWebRequest and turns HTTP error statuses into a Response instead
 * of throwing. Parameters are URL-encoded into one name=value string, which goes into the query
 * for GET and into a form body for POST. A missing request, response or stream maps to a synthetic
 * 404 or 400 with an empty body.
 */
using System;
using System.Text;
using OBDAVIK.OpenApiUty.Extensions;
using OBDAVIK.OpenApiUty.Http;

namespace OBDAVIK.OpenApiUty
{
    class WebRequestHelper
    {

        public static IResponse Read(IRequest request)
        {
            string url = request.Url;

            var buf = new StringBuilder();
            if (request.Parameters != null)
            {
                for (int i = 0; i < request.Parameters.Count; i++)
                {
                    // With IgnoreEmptyParameter set, a pair is skipped when its name or value is
                    // null, empty or whitespace; "page" with " " is dropped.
                    if (request.IgnoreEmptyParameter)
                    {
                        if (!request.Parameters.Keys[i].IsEmpty() && !request.Parameters.Get(i).IsEmpty())
                        {
                            buf.Append(string.Format("{0}={1}&", Uri.EscapeDataString(request.Parameters.Keys[i]), Uri.EscapeDataString(request.Parameters.Get(i))));
                        }
                    }
                    else
                    {
                        buf.Append(string.Format("{0}={1}&", Uri.EscapeDataString(request.Parameters.Keys[i] ?? ""), Uri.EscapeDataString(request.Parameters.Get(i) ?? "")));
                    }
                }
                // Drops the trailing "&". Every pair ends in one, and the shortest pair is "=&",
                // so any nonempty buffer is longer than 1.
                if (buf.Length > 1)
                {
                    buf.Remove(buf.Length - 1, 1);
                }
            }
            // Only GET puts the parameters in the URL, and only POST below writes them as a body;
            // for other methods they are not sent.
            if (request.Method == Type.Method.GET)
            {
                if (!string.IsNullOrEmpty(buf.ToString()))
                {
                    url = string.Format("{0}?{1}", url, buf);
                }
            }

            System.Net.HttpWebRequest req;
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // Resets the process-wide certificate callback to null, so default certificate
                // validation applies to this and every other request in the process.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
                req = System.Net.WebRequest.Create(url) as System.Net.HttpWebRequest;
                if (req != null) req.ProtocolVersion = System.Net.HttpVersion.Version10;
            }
            else
            {
                req = System.Net.WebRequest.Create(url) as System.Net.HttpWebRequest;
            }

            // A scheme such as file: gives a non-HTTP request, which the cast turns into null;
            // that case yields a 404 with no network call.
            if (req == null)
                return new Response(System.Net.HttpStatusCode.NotFound, "");

            req.Proxy = null;
            req.Method = request.Method.ToString();
            req.Headers.Add(request.Headers);
            req.Timeout = 10000;

            if (req.Method == "POST")
            {
                req.ContentType = "application/x-www-form-urlencoded";

                var reqStream = System.Text.Encoding.UTF8.GetBytes(buf.ToString());

                using (var outStream = req.GetRequestStream())
                {
                    outStream.Write(reqStream, 0, reqStream.Length);
                    outStream.Flush();
                }
            }


            System.Net.HttpWebResponse res;
            try
            {
                res = req.GetResponse() as System.Net.HttpWebResponse;
            }
            catch (System.Net.WebException ex)
            {
                // Error statuses such as 404 or 500 arrive as a WebException that holds a
                // Response, so their status and body are still returned; timeouts and connection
                // failures carry none and become the 400 below.
                res = ex.Response as System.Net.HttpWebResponse;
            }

            if (res == null)
                return new Response(System.Net.HttpStatusCode.BadRequest, "");

            using (var readStream = res.GetResponseStream())
            {
                if (readStream != null)
                {
                    using (var reader = new System.IO.StreamReader(readStream))
                    {
                        return new Response(res.StatusCode, reader.ReadToEnd());
                    }
                }
            }
            // Reached only when the response stream is null.
            return new Response(System.Net.HttpStatusCode.NotFound, "");
        }
    }
}
