/*
 * Describes one HTTP call for WebRequestHelper.Read: target URL, method, headers, parameters and
 * an optional cookie container. The Add methods return this so calls can be chained. GetResponse
 * hands the whole object to Read, which also stores a new cookie container here when none was set.
 */
using System.Collections.Specialized;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;

namespace TORREBEX.BehaviorStat
{
    internal class Request
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Request()
        {
            Headers = new NameValueCollection();
            Parameters = new NameValueCollection();
            // With this default, Read drops parameters whose key or value is null or whitespace.
            IgnoreEmptyParameter = true;
        }

        public string ServerUrl { get; set; }

        public Method Method { get; set; }

        public NameValueCollection Headers { get; set; }
        public NameValueCollection Parameters { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Request AddHeaders(string name, string value)
        {
            // NameValueCollection.Add appends to an existing key rather than replacing it, so Get
            // then returns the values comma-joined.
            Headers.Add(name, value);
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Request AddHeaders(NameValueCollection headers)
        {
            Headers.Add(headers);
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Request AddParameters(string name, string value)
        {
            Parameters.Add(name, value);
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Request AddParameters(NameValueCollection parameters)
        {
            Parameters.Add(parameters);
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Response GetResponse()
        {
            return WebRequestHelper.Read(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string BuildUri()
        {
            var sb = new StringBuilder();
            for (var i = 0; i < Parameters.Count; i++)
            {
                // Unlike Read, values are not URL-encoded and empty ones are kept; for example,
                // ServerUrl "s" with a=1 and b=2 gives "s?a=1&b=2", and no parameters give "s?".
                sb.Append("{0}={1}&".Fill(Parameters.GetKey(i), Parameters.Get(i)));
            }

            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            return "{0}?{1}".Fill(ServerUrl, sb.ToString());
        }

        public bool IgnoreEmptyParameter { get; set; }

        public CookieContainer CookieContainer { get; set; }
    }
}
