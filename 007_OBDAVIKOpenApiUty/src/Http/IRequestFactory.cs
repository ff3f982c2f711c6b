/*
 * Creates IRequest instances; SECUApi takes one in its constructor and passes it to its base
 * class.
 */
namespace OBDAVIK.OpenApiUty.Http
{
    public interface IRequestFactory
    {
        IRequest CreateRequest();
    }
}
