/*
 * Default IRequestFactory that hands out a new Request on every call.
 */
namespace OBDAVIK.OpenApiUty.Http
{
    public class RequestFactory:IRequestFactory
    {
        public IRequest CreateRequest()
        {
            return new Request();
        }
    }
}
