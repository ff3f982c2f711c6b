/*
 * Registration answer: user name and password atop the common answered result.
 */
using static Alnonex.H5.SDK.H5SDK;

namespace Alnonex.H5.SDK
{
    public interface IRegisterAnsInfo : IAnsweredResult
    {
        string UserName { get; }

        string Password { get; }
    }
}
