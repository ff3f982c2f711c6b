using System;

namespace OBDAVIK.OpenApiUty.Type
{
    /// <summary>
    /// Holds a domain and a resource path for building request URLs.
    /// </summary>
    public class Endpoint
    {
        public Endpoint(string domain, string resource)
        {
            this.Domain = domain;
            this.Resource = resource;
        }

        public string Domain { get; private set; }
        public string Resource { get; private set; }
        /// <summary>
        /// Plain concatenation with no separator handling, unlike Request.Url which inserts exactly
        /// one '/'.
        /// </summary>
        public string Url { get { return this.Domain + this.Resource; } }

    }
}
