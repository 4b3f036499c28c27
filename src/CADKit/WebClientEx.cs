using System;
using System.Net;

namespace CADKit
{
    // WebClient whose Timeout (milliseconds) is applied to each request it makes
    public class WebClientEx : WebClient
    {
        public int Timeout { get; set; }

        public WebClientEx()
        {
            Timeout = 100000;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            request.Timeout = Timeout;
            return request;
        }
    }
}
