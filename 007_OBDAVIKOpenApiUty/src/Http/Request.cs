/*
 * Mutable HTTP request that collects a domain, resource, method, headers and form parameters
 * through chainable Add methods and then sends itself through WebRequestHelper.Read. GetResponse
 * raises DumpRequest with a text dump before sending, and GetResponseAsync makes the same call on
 * a thread-pool thread. BuildUri renders the URL with every parameter as a query string without
 * sending anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using OBDAVIK.OpenApiUty.Extensions;
using OBDAVIK.OpenApiUty.Type;

namespace OBDAVIK.OpenApiUty.Http
{
    public class Request : IRequest
    {
        #region Constructor

        public Request()
        {
            this.Domain = string.Empty;
            this.Resource = string.Empty;
            this.Headers = new NameValueCollection();
            this.Parameters = new NameValueCollection();

            // By default, WebRequestHelper.Read drops parameters whose name or value is null,
            // empty or whitespace.
            this.IgnoreEmptyParameter = true;
        }

        #endregion

        public string Domain { get; set; }
        public string Resource { get; set; }
        public string Url
        {
            get
            {
                return string.Join("/", Domain.TrimEnd('/'), Resource.Replace('\\', '/').TrimStart('/'));
            }
        }
        public Type.Method Method { get; set; }
        public NameValueCollection Headers { get; set; }
        public NameValueCollection Parameters { get; set; }
        public IRequest AddHeaders(string name, string value)
        {
            this.Headers.Add(name, value);
            return this;
        }

        public IRequest AddHeaders(NameValueCollection headers)
        {
            this.Headers.Add(headers);
            return this;
        }

        public IRequest AddParameters(string name, string value)
        {
            this.Parameters.Add(name, value);
            return this;
        }

        public IRequest AddParameters(NameValueCollection parameters)
        {
            this.Parameters.Add(parameters);
            return this;
        }

        public IResponse GetResponse()
        {
            // The dump is built before sending, so subscribers get it even if the call then fails.
            this.OnDumpRequest(this, new DumpRequestEventArgs(this));
            return WebRequestHelper.Read(this);
        }

        /// <summary>
        /// Sends on a pool thread and hands the response with the returned handler to the callback.
        /// </summary>
        public RequestHandler GetResponseAsync(Action<IResponse, RequestHandler> callback)
        {
            var handler = new RequestHandler();
            // The callback runs on a pool thread, so thread-bound state must be marshalled; the
            // handler is returned at once, before any response arrives.
            System.Threading.ThreadPool.QueueUserWorkItem(state => callback(this.GetResponse(), handler));
            return handler;
        }

        public string BuildUri()
        {
            var contents = new StringBuilder();

            for (int i = 0; i < Parameters.Count; i++)
            {
                // Unlike Read, this keeps empty parameters regardless of IgnoreEmptyParameter and
                // maps null names or values to empty text; name "q" with value "a b" yields
                // "q=a%20b&".
                contents.Append("{0}={1}&".Fill(Uri.EscapeDataString(Parameters.GetKey(i) ?? ""), Uri.EscapeDataString(Parameters.Get(i) ?? "")));
            }
            // 移除末尾多余的&
            if (contents.Length > 0)
            {
                contents.Remove(contents.Length - 1, 1);
            }

            // The "?" is always added, so with no parameters the result ends in "?".
            return "{0}?{1}".Fill(this.Url, contents.ToString());
        }

        #region DumpRequest Event
        public event EventHandler<DumpRequestEventArgs> DumpRequest;
        
        protected virtual void OnDumpRequest(object sender, DumpRequestEventArgs e)
        {
            if (this.DumpRequest != null)
            {
                this.DumpRequest(sender, e);
            }
        }
        #endregion
        public bool IgnoreEmptyParameter { get; set; }
    }
}
