/*
 * Builds a readable text dump of a request's URL, headers and parameters, each section under its
 * own label, for the DumpRequest event.
 */
using System;
using OBDAVIK.OpenApiUty.Extensions;

namespace OBDAVIK.OpenApiUty.Http
{
    public class DumpRequestEventArgs : EventArgs
    {
        public string Request { get; private set; }
        public DumpRequestEventArgs(IRequest req)
        {
            this.Request += "Url: \r\n";
            this.Request += req.Url + "\r\n";


            this.Request += "Headers: \r\n";
            for (int i = 0; i < req.Headers.Count; i++)
            {
                // The integer indexer of NameValueCollection returns all values stored under that
                // key joined by commas, so a repeated header shows on one line.
                this.Request += "{0} : {1}\r\n".Fill(req.Headers.Keys[i], req.Headers[i]);
            }


            this.Request += "Parameters: \r\n";
            for (int i = 0; i < req.Parameters.Count; i++)
            {
                this.Request += "{0} : {1}\r\n".Fill(req.Parameters.Keys[i], req.Parameters[i]);
            }
        }
    }
}
