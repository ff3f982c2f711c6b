/*
 * Wraps a native batch answer so callers can count and read its messages. Every member checks the
 * handle first. After Dispose releases it, MessageCount returns -1, GetMessage returns null, and a
 * second Dispose does nothing.
 */
namespace Alnonex.H5.SDK
{
    using h5sdkCSharp;
    internal class AnsBatch : IAnsBatch
    {
        private CH5AnsBatch _self;
        public AnsBatch(CH5AnsBatch self)
        {
            this._self = self;
        }
        public int MessageCount
        {
            get
            {
                if (this._self != null)
                {
                    return this._self.GetMessageCount();
                }
                return -1;
            }
        }

        public IHsCommMessage GetMessage(int index)
        {
            if (this._self != null)
            {
                CH5IHsCommMessage msg = this._self.GetMessage(index);
                if (msg != null)
                {
                    // Each call builds a new wrapper around the native message rather than reusing
                    // one.
                    return new HsCommMessage(msg);
                }
            }
            return null;
        }

        public void Dispose()
        {
            if (this._self != null)
            {
                this._self.Release();
                this._self = null;
            }
        }
    }
}
