/*
 * Carries the outcome of one HTTP exchange from WebRequestHelper.Read: the status code, the body
 * text and the cookie container used for the call.
 */
using System.Net;
using System.Runtime.CompilerServices;

namespace TORREBEX.BehaviorStat
{
    internal class Response
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Response(HttpStatusCode status, string content, CookieContainer cookieContainer)
        {
            Status = status;
            Content = content;
            CookieContainer = cookieContainer;
        }

        public HttpStatusCode Status { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Null on Read's failure paths.
        /// </summary>
        public CookieContainer CookieContainer { get; set; }
    }
}
