/*
 * Exposes how many messages a batch holds and access to each by index.
 */
namespace Alnonex.H5.SDK
{
    public interface IAnsBatch
    {
        int MessageCount { get; }
        IHsCommMessage GetMessage(int index);
    }
}
