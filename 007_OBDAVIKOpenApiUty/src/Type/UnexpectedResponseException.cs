/*
 * Exception that carries the IResponse a caller did not expect, so handlers can inspect its status
 * and body.
 */
using System;
using OBDAVIK.OpenApiUty.Http;

namespace OBDAVIK.OpenApiUty.Type
{
    public class UnexpectedResponseException : Exception
    {
        public IResponse Response { get; private set; }

        public UnexpectedResponseException(IResponse response)
        {
            Response = response;
        }
    }
}
