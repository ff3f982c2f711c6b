/*
 * Base for login and registration answers, whose constructors fill HasError and Error through the
 * protected setters.
 */
namespace Alnonex.H5.SDK
{
    public class AnsweredResult : IAnsweredResult
    {
        public bool HasError
        {
            get;
            protected set;
        }

        public string Error
        {
            get;
            protected set;
        }
    }
}
