/*
 * Starts the example site as a mono child process on a free loopback port, then drives it with
 * HTTP GETs. xUnit shares one ExampleSite across the test class as a class fixture. Its
 * constructor blocks until the site answers, and Dispose stops the process. The tests read back
 * status codes, content types, HTML and JSON bodies, and the site's log file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Infra.Tests
{
    /// <summary>The example site, served by example/bin/Host.exe on a free port of 127.0.0.1.</summary>
    public sealed class ExampleSite : IDisposable
    {
        /// <summary>
        /// Handle to the mono child process, kept so Dispose can stop it.
        /// </summary>
        private readonly Process host;

        public string Folder { get; private set; }

        public int Port { get; private set; }

        /// <summary>
        /// Walks up from the test's base directory until it finds the folder holding BackEnd.slnx,
        /// and takes "example" under it as the site folder.
        /// </summary>
        public ExampleSite()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "BackEnd.slnx")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            Folder = Path.Combine(dir, "example");
            // Port 0 lets the OS pick a free port. The listener is stopped straight away so that
            // Host.exe can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Host.exe receives the port and "." as arguments and runs from the site folder.
            // UseShellExecute must be false to start the mono executable directly.
            var start = new ProcessStartInfo("mono", "bin/Host.exe " + Port + " .") { WorkingDirectory = Folder, UseShellExecute = false };
            host = Process.Start(start);
            // Get returns any HTTP status, so only connection failures end up here. The loop
            // retries once a second, up to about two minutes. After 120 retries, or once the host
            // has exited, the exception escapes and the fixture fails.
            for (int i = 0; ; i++)
            {
                try
                {
                    Get("/Error/HttpError404", null);
                    break;
                }
                catch (WebException) when (i < 120 && !host.HasExited)
                {
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>Status, content type and body of a GET; ajax adds X-Requested-With.</summary>
        public Tuple<int, string, string> Get(string path, string ajax)
        {
            var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + Port + path);
            // 120000 ms, that is two minutes, covers a slow first request while the site compiles
            // its pages.
            request.Timeout = 120000;
            if (ajax != null) request.Headers["X-Requested-With"] = ajax;
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                // Item1 is the numeric status, Item2 the content type and Item3 the whole body.
                return Tuple.Create((int)response.StatusCode, response.ContentType, reader.ReadToEnd());
            }
        }

        public void Dispose()
        {
            // Checking HasExited first avoids calling Kill on a process that has already exited,
            // which would throw.
            if (!host.HasExited) host.Kill();
            host.Dispose();
        }
    }

    public class ExampleSiteTests : IClassFixture<ExampleSite>
    {
        private readonly ExampleSite site;

        public ExampleSiteTests(ExampleSite site)
        {
            this.site = site;
        }

        /// <summary>
        /// Global.asax's Bootstrapper.Run built one container from Unity.config, CacheUnity.config
        /// and the area's unity.config, and ran every named task.
        /// </summary>
        [Fact]
        public void Bootstrapper_run_by_the_site_wires_routes_filters_site_map_settings_and_container()
        {
            var home = site.Get("/", null);
            Assert.Equal(200, home.Item1);
            Assert.Contains("<dd id=\"cache\">WebCache</dd>", home.Item3);                          // controller built by UnityControllerFactory
            Assert.Contains("<dd id=\"filters\">HandleErrorAttribute</dd>", home.Item3);            // RegisterFilters
            Assert.Contains("<dd id=\"sitemap\">Example</dd>", home.Item3);                         // SiteMapRegister
            Assert.Contains("<title>Example site - Home</title>", home.Item3);                      // ConfigManager.Settings
            Assert.Contains("<a href=\"/Home/Index\">Example</a>", home.Item3);                     // System.Web.SiteMap

            var area = site.Get("/Admin", null);
            Assert.Equal(200, area.Item1);
            Assert.Contains("<h1>Administration</h1>", area.Item3);                                 // Areas/Admin/unity.config
        }

        /// <summary>
        /// The page's InfraRequired message comes through MessageManager and DBMessage from
        /// PKG_LOGGER.READMESSAGE, since the site has no MESSAGEFILEPATH file.
        /// </summary>
        [Fact]
        public void Message_of_the_page_is_read_from_the_database_when_the_message_file_is_missing()
        {
            // Confirms that the message file is absent, so the message must have come through the
            // database path.
            Assert.False(File.Exists(Path.Combine(site.Folder, "Messages.dat")));
            var home = site.Get("/", null);
            Assert.Equal(200, home.Item1);
            Assert.Contains("data-val-required=\"Please enter your name.\"", home.Item3);
        }

        /// <summary>
        /// BaseController's AppContext, ErrorController's views (Errorp for AJAX),
        /// AjaxHandleErrorAttribute's JSON 500 logged through ExceptionManager, BaseViewModel's settings.
        /// </summary>
        [Fact]
        public void Controllers_set_the_app_context_and_show_errors()
        {
            var home = site.Get("/Home/Index", null);
            Assert.Contains("<dd id=\"appcontext\">Home/Index</dd>", home.Item3);
            Assert.Contains("<h1>Example site</h1>", home.Item3);
            Assert.Contains("<dd id=\"root\">http://127.0.0.1:8080/</dd>", home.Item3);
            Assert.Contains("<p id=\"appcontext\">Admin/Home/Index</p>", site.Get("/Admin/Home/Index", null).Item3);

            // The same failing action returns a full HTML page normally. With X-Requested-With set
            // to XMLHttpRequest, it returns only the error div.
            var error = site.Get("/Home/Broken", null);
            Assert.Equal(500, error.Item1);
            Assert.Contains("<html>", error.Item3);
            Assert.Contains("<p id=\"message\">Save failed | Timeout</p>", error.Item3);
            var partial = site.Get("/Home/Broken", "XMLHttpRequest");
            Assert.Equal("<div class=\"error\" id=\"message\">Save failed | Timeout</div>", partial.Item3.Trim());

            // An unknown action gives a 404 with the error view's text. The 505 page is requested
            // directly by its route.
            var missing = site.Get("/Home/NoSuchAction", null);
            Assert.Equal(404, missing.Item1);
            Assert.Contains("404: the page you asked for does not exist.", missing.Item3);
            Assert.Contains("505: the server could not answer this request.", site.Get("/Error/HttpError505", null).Item3);

            string log = Path.Combine(site.Folder, "site.log");
            // Records the log length before the request, so the check below reads only what this
            // request appended.
            long logged = File.Exists(log) ? new FileInfo(log).Length : 0;
            var json = site.Get("/Home/Fail", null);
            Assert.Equal(500, json.Item1);
            Assert.StartsWith("application/json", json.Item2);
            // The JSON body must match exactly, including its wording.
            Assert.Equal("{\"a\":false,\"b\":\"We apologize for any inconvenience, but an unexpected error occurred processing your requset.\"}", json.Item3);
            // FileShare.ReadWrite lets the test open the log while the site process may still hold
            // it open for writing.
            using (var stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Position = logged;
                string entry = new StreamReader(stream).ReadToEnd();
                Assert.Contains("Title: UI LAYER EXCEPTION", entry);
                Assert.Contains("Message: Lookup failed", entry);
                Assert.Contains("Program - Home/Fail", entry);
            }
        }
    }
}
