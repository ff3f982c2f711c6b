/*
 * Plain result of a request: the HTTP status code plus the response body read fully as a string.
 */
namespace OBDAVIK.OpenApiUty.Http
{
    public class Response : IResponse
    {
        public Response(System.Net.HttpStatusCode status, string content)
        {
            Status = status;
            Content = content;
        }
        public System.Net.HttpStatusCode Status { get; set; }
        public string Content { get; set; }
    }
}
