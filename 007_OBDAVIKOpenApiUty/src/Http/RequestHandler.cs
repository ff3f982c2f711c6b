/*
 * Handle returned by Request.GetResponseAsync and passed to its callback; it holds no state.
 */
namespace OBDAVIK.OpenApiUty.Http
{
    public class RequestHandler
    {
        public void Abort() { }
    }
}
