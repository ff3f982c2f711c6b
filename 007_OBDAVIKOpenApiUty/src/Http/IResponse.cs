/*
 * HTTP response reduced to its status code and body text.
 */
using System.Net;

namespace OBDAVIK.OpenApiUty.Http
{
    public interface IResponse
    {
        HttpStatusCode Status { get; set; }
        string Content { get; set; }
    }
}
