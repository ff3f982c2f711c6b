/*
 * Lets a data model convert itself into a core IMessage.
 */
using QUABERIX.Core;

namespace QUABERIX.Engine.BackTesting.IQEngine
{
    public interface IMessageProvider
    {
        IMessage GetMessage();
    }
}
