/*
 * HTTP verbs a request can use; SECUApi uses only GET and POST.
 */
namespace OBDAVIK.OpenApiUty.Type
{
    public enum Method
    {
        GET,
        POST,
        PUT,
        DELETE,
        HEAD,
        OPTIONS,
        PATCH,
        MERGE
    }
}
