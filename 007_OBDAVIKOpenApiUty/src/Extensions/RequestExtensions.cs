/*
 * Extension methods that get a fresh request from any IRequestFactory and preset its method and,
 * optionally, its target.
 */
using OBDAVIK.OpenApiUty.Http;
using OBDAVIK.OpenApiUty.Type;

namespace OBDAVIK.OpenApiUty.Extensions
{
    public static class RequestExtensions
    {
        public static IRequest CreateRequest(this IRequestFactory factory, Type.Method method)
        {
            IRequest request = factory.CreateRequest();
            request.Method = method;
            return request;
        }

        /// <summary>
        /// Copies Domain and Resource from the endpoint separately, so Request.Url later joins them
        /// with a single slash; the method defaults to GET.
        /// </summary>
        public static IRequest CreateRequest(this IRequestFactory factory, Endpoint endpoint, Type.Method method = Type.Method.GET)
        {
            IRequest request = factory.CreateRequest();
            request.Domain = endpoint.Domain;
            request.Resource = endpoint.Resource;
            request.Method = method;
            return request;
        }
    }
}
