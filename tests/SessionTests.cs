using System.IO;
using System.Web;
using System.Web.SessionState;
using Infra.Helper.Common;
using Infra.Helper.Error;
using Infra.Helper.Session;
using Microsoft.Practices.Unity;
using Xunit;
using AppContext = Infra.Helper.Common.AppContext;

namespace Infra.Tests
{
    public class SessionTests
    {
        /// <summary>A request with session state, as ASP.NET gives one to a page.</summary>
        private static void NewRequestWithSession(string id = "H5session")
        {
            HttpContext context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(id,
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true,
                HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
        }

        [Theory]
        [InlineData("Infra.Helper.Session.SingleToneSession")]
        [InlineData("Infra.Helper.Session.MemorySession")]
        public void SessionManagerKeepsValuesAndTheAppContext(string kind)
        {
            Isolated.Run(provider =>
            {
                NewRequestWithSession();
                TestSupport.NewContainer().RegisterType(typeof(IApplicationSession), typeof(SessionManager).Assembly.GetType(provider, true));
                bool inHttpSession = provider.EndsWith("MemorySession");

                SessionManager.Add("H5.key", "one");
                SessionManager.Add("H5.key", "two");
                Assert.Equal("two", SessionManager.Get<string>("H5.key"));
                Assert.Equal(inHttpSession ? "two" : null, HttpContext.Current.Session["H5.key"]);
                SessionManager.Remove("H5.key");
                Assert.Null(SessionManager.Get<string>("H5.key"));

                Utility.SetAppContext(new AppContext("H5.PARENT", "H5.PROG", "tester"));
                AppContext read = Utility.ReadAPPContext();
                Assert.Equal("H5.PROG", read.Program);
                Assert.Equal("H5.PARENT", read.ParentProgram);
                Assert.Equal("tester", read.User.LOGON_ID);
                Utility.SetParentProgram("H5.OTHER");
                Assert.Equal("H5.OTHER", Utility.ReadParentProgram());
                Assert.Equal("H5.OTHER", Utility.ReadAPPContext().ParentProgram);

                SessionManager.RemoveAll();
                Assert.Null(Utility.ReadParentProgram());
                Assert.Null(Utility.ReadAPPContext().Program);
                Assert.Throws<BaseException>(() => SessionManager.Add(null, "v"));
                Assert.Throws<BaseException>(() => SessionManager.Add("k", null));
                Assert.Throws<BaseException>(() => SessionManager.Get<string>(""));
            }, kind);
        }

        [Fact]
        public void SingleToneSessionKeepsEachSessionApart()
        {
            Isolated.Run(() =>
            {
                TestSupport.NewContainer().RegisterType<IApplicationSession, SingleToneSession>();
                NewRequestWithSession("ann");
                SessionManager.Add("H5.key", "ann's");
                NewRequestWithSession("bob");
                Assert.Null(SessionManager.Get<string>("H5.key"));
                SessionManager.Add("H5.key", "bob's");
                SessionManager.RemoveAll();

                NewRequestWithSession("ann");
                Assert.Equal("ann's", SessionManager.Get<string>("H5.key"));
            });
        }

        [Fact]
        public void XmlSessionSupportsNoOperation()
        {
            Isolated.Run(() =>
            {
                TestSupport.NewContainer().RegisterType<IApplicationSession, XMLSession>();
                Assert.Equal("Add operation not supported", Assert.Throws<BaseException>(() => SessionManager.Add("k", "v")).Message);
                Assert.Equal("Get operation not supported", Assert.Throws<BaseException>(() => Utility.ReadParentProgram()).Message);
                Assert.Equal("Remove operation not supported", Assert.Throws<BaseException>(() => SessionManager.Remove("k")).Message);
                Assert.Equal("RemoveAll operation not supported", Assert.Throws<BaseException>(() => SessionManager.RemoveAll()).Message);
            });
        }
    }
}
