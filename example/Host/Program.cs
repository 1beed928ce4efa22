// Serves the example site on 127.0.0.1 without IIS or xsp4: ASP.NET runs the site in its own
// AppDomain (ApplicationHost), and each request HttpListener takes is handed to it as a
// SimpleWorkerRequest that also carries the verb, headers, body and status.
//   mono Host.exe [port] [site folder]     (run from example/: the site folder defaults to ".")
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Example.Host
{
    /// <summary>
    /// Runs a single-threaded loop. Each request is read in full, handed to the site's AppDomain,
    /// and its Reply is written back before the next request is taken.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Without a first argument, the port comes from the Port app setting in Host.exe's own
            // config file.
            string port = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"];
            // The folder is resolved against the current directory, and ApplicationHost gets this
            // full path as the site's physical directory.
            string folder = Path.GetFullPath(args.Length > 1 ? args[1] : ".");
            Site site = Site.Create(folder);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Serving " + folder + " on http://127.0.0.1:" + port + "/");
            // GetContext blocks until a request arrives, and requests are served one after
            // another, so a slow page holds up every other client.
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                // Headers are copied as [name, value] pairs, the shape that Request's header
                // lookups search.
                var headers = new List<string[]>();
                foreach (string name in context.Request.Headers.AllKeys)
                {
                    headers.Add(new[] { name, context.Request.Headers[name] });
                }
                // The whole body is buffered first, so the site receives it as already loaded and
                // reads nothing from the network.
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                Reply reply;
                try
                {
                    // The leading '?' is trimmed because SimpleWorkerRequest takes the query
                    // string without it.
                    reply = site.Process(context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Url.Query.TrimStart('?'), headers.ToArray(), body.ToArray());
                }
                catch (AppDomainUnloadedException)
                {
                    // ASP.NET unloaded the site (e.g. bin changed): start it again for this request.
                    site = Site.Create(folder);
                    // If the restarted site fails as well, the exception leaves Main and the host
                    // stops.
                    reply = site.Process(context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Url.Query.TrimStart('?'), headers.ToArray(), body.ToArray());
                }
                Send(context.Response, reply);
            }
        }

        /// <summary>
        /// Copies the Reply onto the listener's response and closes it, which ends that request.
        /// </summary>
        private static void Send(HttpListenerResponse response, Reply reply)
        {
            response.StatusCode = reply.Status;
            foreach (string[] header in reply.Headers)
            {
                // Content-Type goes through ContentType. Length and connection headers are not
                // added, because HttpListener sets them itself from ContentLength64 and its own
                // connection handling.
                if (header[0] == "Content-Type") response.ContentType = header[1];
                else if (header[0] != "Content-Length" && header[0] != "Transfer-Encoding" && header[0] != "Connection" && header[0] != "Keep-Alive") response.AddHeader(header[0], header[1]);
            }
            // Body is never null here, because Site.Process always fills it from Output before
            // returning.
            response.ContentLength64 = reply.Body.Length;
            response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            response.Close();
        }
    }

    /// <summary>A response, copied back from the site's AppDomain.</summary>
    [Serializable]
    public class Reply
    {
        /// <summary>
        /// Stays 200 unless the site calls SendStatus.
        /// </summary>
        public int Status = 200;
        /// <summary>
        /// Holds the headers in the order the site sent them, as [name, value] pairs.
        /// </summary>
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    /// <summary>Lives in the site's AppDomain and runs requests through HttpRuntime.</summary>
    public class Site : MarshalByRefObject
    {
        /// <summary>
        /// Starts a new AppDomain rooted at folder with virtual path "/" and returns a proxy to the
        /// Site created in it. ApplicationHost loads Site's assembly in that domain, so it must be
        /// found there, for example in the site's bin folder.
        /// </summary>
        public static Site Create(string folder)
        {
            return (Site)ApplicationHost.CreateApplicationHost(typeof(Site), "/", folder);
        }

        /// <summary>
        /// Null gives the proxy an unlimited lease, so the remote Site is not released while the
        /// loop waits idle between requests.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public Reply Process(string verb, string path, string query, string[][] headers, byte[] body)
        {
            // The leading '/' is removed because SimpleWorkerRequest takes the page relative to
            // the application root.
            var request = new Request(verb, path.TrimStart('/'), query, headers, body);
            HttpRuntime.ProcessRequest(request);
            // MVC handlers run asynchronously: wait for the end of the request (Mono signals it by
            // a final flush, or by EndOfRequest).
            request.Done.WaitOne();
            // Body is filled only after Done is set, so it holds all the output the site sent
            // through SendResponseFromMemory.
            request.Reply.Body = request.Output.ToArray();
            return request.Reply;
        }
    }

    /// <summary>
    /// Feeds HttpRuntime the listener's verb, headers and body. It captures the status and headers
    /// into Reply and the body bytes into Output, while the base writer is TextWriter.Null.
    /// </summary>
    internal class Request : SimpleWorkerRequest
    {
        private readonly string verb;
        private readonly string[][] headers;
        private readonly byte[] body;
        public readonly Reply Reply = new Reply();
        public readonly MemoryStream Output = new MemoryStream();
        /// <summary>
        /// A manual-reset event stays signalled whether the final flush, EndOfRequest or both set
        /// it, in either order, for the single wait in Site.Process.
        /// </summary>
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public Request(string verb, string page, string query, string[][] headers, byte[] body)
            : base(page, query, TextWriter.Null)
        {
            this.verb = verb;
            this.headers = headers;
            this.body = body;
        }

        public override string GetHttpVerbName() { return verb; }

        /// <summary>
        /// A known header is looked up by its standard name, so one pair list serves both kinds of
        /// lookup.
        /// </summary>
        public override string GetKnownRequestHeader(int index) { return GetUnknownRequestHeader(GetKnownRequestHeaderName(index)); }

        /// <summary>
        /// The match ignores case, as header names do. The first matching pair wins, and an absent
        /// header gives null.
        /// </summary>
        public override string GetUnknownRequestHeader(string name)
        {
            foreach (string[] header in headers)
            {
                if (string.Equals(header[0], name, StringComparison.OrdinalIgnoreCase)) return header[1];
            }
            return null;
        }

        /// <summary>
        /// Only headers with no known-header index are returned, so no header is reported twice.
        /// </summary>
        public override string[][] GetUnknownRequestHeaders()
        {
            var unknown = new List<string[]>();
            foreach (string[] header in headers)
            {
                if (GetKnownRequestHeaderIndex(header[0]) < 0) unknown.Add(header);
            }
            return unknown.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return body; }

        public override int GetPreloadedEntityBodyLength() { return body.Length; }

        public override int GetTotalEntityBodyLength() { return body.Length; }

        /// <summary>
        /// The whole body is already loaded, so ASP.NET takes it from GetPreloadedEntityBody.
        /// </summary>
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }

        /// <summary>
        /// The description is dropped, and HttpListener later supplies the reason phrase for the
        /// code.
        /// </summary>
        public override void SendStatus(int statusCode, string statusDescription) { Reply.Status = statusCode; }

        /// <summary>
        /// Known headers are turned into their names, so every response header ends up in the one
        /// Reply.Headers list.
        /// </summary>
        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }

        public override void SendUnknownResponseHeader(string name, string value) { Reply.Headers.Add(new[] { name, value }); }

        public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }

        /// <summary>
        /// Only the final flush ends the request. Earlier flushes just let Output keep growing.
        /// </summary>
        public override void FlushResponse(bool finalFlush)
        {
            if (finalFlush) Done.Set();
        }

        public override void EndOfRequest() { Done.Set(); }
    }
}
