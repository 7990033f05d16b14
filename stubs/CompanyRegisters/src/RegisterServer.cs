// Stand-in (not a real register): the HTTP server on 127.0.0.1 that each register stand-in runs on,
// answering from the companies it holds (Companies).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using HttpStandIn;

namespace CompanyRegisters
{
    public abstract class RegisterServer : HttpServer
    {
        public readonly List<Company> Companies = new List<Company>();

        protected RegisterServer(int port) : base(port)
        {
        }

        /// <summary>The address the code is pointed at.</summary>
        public abstract string Url { get; }

        protected override void Serve(HttpListenerContext context)
        {
            string body;
            int status = 200;
            try
            {
                string request;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) request = reader.ReadToEnd();
                lock (Companies) body = Answer(context.Request, request, ref status);
            }
            catch (Exception ex)
            {
                status = 500;
                body = Fault("soap:Client", ex.Message);
            }
            Reply(context.Response, status, "text/xml; charset=utf-8", body);
        }

        /// <summary>The answer to one request (its body given as text); status is 200 unless set.</summary>
        protected abstract string Answer(HttpListenerRequest request, string body, ref int status);

        protected static string Soap(string body)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>";
        }

        protected static string Fault(string code, string text)
        {
            return Soap("<soap:Fault><faultcode>" + Escape(code) + "</faultcode><faultstring>" + Escape(text) + "</faultstring></soap:Fault>");
        }

        protected static string Escape(string text)
        {
            return System.Security.SecurityElement.Escape(text ?? string.Empty);
        }

        /// <summary>True when the wanted text is empty or found in the value, case ignored.</summary>
        protected static bool Matches(string value, string wanted)
        {
            return string.IsNullOrEmpty(wanted) || (value ?? string.Empty).IndexOf(wanted.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
