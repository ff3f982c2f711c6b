/*
 * Login answer: user name, token and auth fields atop the common answered result.
 */
using static Alnonex.H5.SDK.H5SDK;

namespace Alnonex.H5.SDK
{
    public interface ILoginAnsInfo : IAnsweredResult
    {
        string UserName {  get; }

        string Token { get; }

        string AuthId { get; }

        string AuthString { get; }
    }
}
