/*
 * Contract for an HTTP request built from a domain, resource, method, headers and parameters. The
 * Add methods return an IRequest, so calls can be chained. GetResponse returns the response
 * directly, while GetResponseAsync hands it to a callback and returns a RequestHandler.
 * DumpRequest is an event for observing the request.
 */
using System;
using System.Collections.Specialized;
using OBDAVIK.OpenApiUty.Type;

namespace OBDAVIK.OpenApiUty.Http
{
    public interface IRequest
    {
        string Domain { get; set; }
        string Resource { get; set; }
        string Url { get; }
        Method Method { get; set; }
        bool IgnoreEmptyParameter { get; set; }
        NameValueCollection Headers { get; set; }
        NameValueCollection Parameters { get; set; }

        IRequest AddHeaders(string name, string value);
        IRequest AddHeaders(NameValueCollection headers);
        IRequest AddParameters(string name, string value);
        IRequest AddParameters(NameValueCollection parameters);

        IResponse GetResponse();
        RequestHandler GetResponseAsync(Action<IResponse, RequestHandler> callback);

        string BuildUri();

        event EventHandler<DumpRequestEventArgs> DumpRequest;
    }
}
