/*
 * Tests SessionManager over several IApplicationSession implementations against a simulated
 * ASP.NET request. NewRequestWithSession makes HttpContext.Current a new request with in-process
 * session state under the given session id. The theory runs for SingleToneSession and
 * MemorySession, whose type names are passed as strings and looked up in SessionManager's
 * assembly. The tests check stored values, the AppContext kept in the session, clearing, argument
 * refusals, separate session ids and XMLSession's refusals.
 */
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
            // The session container gets the id, empty item and static collections, a timeout of
            // 20, marked as a new session, cookie mode, in-process mode and writable state.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(id,
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true,
                HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // The request is set as current, so session implementations that read
            // HttpContext.Current find this session.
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
                // throwOnError is true, so a misspelled type name fails at once instead of
                // registering null.
                TestSupport.NewContainer().RegisterType(typeof(IApplicationSession), typeof(SessionManager).Assembly.GetType(provider, true));
                // Only MemorySession is expected to write into the HTTP session, as the check of
                // Session["key"] shows.
                bool inHttpSession = provider.EndsWith("MemorySession");

                SessionManager.Add("key", "one");
                // A second Add under the same key replaces the first value.
                SessionManager.Add("key", "two");
                Assert.Equal("two", SessionManager.Get<string>("key"));
                Assert.Equal(inHttpSession ? "two" : null, HttpContext.Current.Session["key"]);
                SessionManager.Remove("key");
                Assert.Null(SessionManager.Get<string>("key"));

                // The AppContext goes into the session and reads back with its program, parent
                // program and user.
                Utility.SetAppContext(new AppContext("PARENT", "PROG", "tester"));
                AppContext read = Utility.ReadAPPContext();
                Assert.Equal("PROG", read.Program);
                Assert.Equal("PARENT", read.ParentProgram);
                Assert.Equal("tester", read.User.LOGON_ID);
                // SetParentProgram changes the stored context, so both reads return "OTHER".
                Utility.SetParentProgram("OTHER");
                Assert.Equal("OTHER", Utility.ReadParentProgram());
                Assert.Equal("OTHER", Utility.ReadAPPContext().ParentProgram);

                // RemoveAll also clears the context. The context still reads back, but with a null
                // Program and a null parent program.
                SessionManager.RemoveAll();
                Assert.Null(Utility.ReadParentProgram());
                Assert.Null(Utility.ReadAPPContext().Program);
                // A null key, a null value and an empty key are each refused with BaseException.
                Assert.Throws<BaseException>(() => SessionManager.Add(null, "v"));
                Assert.Throws<BaseException>(() => SessionManager.Add("k", null));
                Assert.Throws<BaseException>(() => SessionManager.Get<string>(""));
            }, kind);
        }

        [Fact]
        public void SingleToneSessionKeepsEachSessionApart()
        {
            // SingleToneSession keeps values per session id: bob's RemoveAll leaves ann's value in
            // place.
            Isolated.Run(() =>
            {
                TestSupport.NewContainer().RegisterType<IApplicationSession, SingleToneSession>();
                NewRequestWithSession("ann");
                SessionManager.Add("key", "ann's");
                NewRequestWithSession("bob");
                Assert.Null(SessionManager.Get<string>("key"));
                SessionManager.Add("key", "bob's");
                SessionManager.RemoveAll();

                NewRequestWithSession("ann");
                Assert.Equal("ann's", SessionManager.Get<string>("key"));
            });
        }

        [Fact]
        public void XmlSessionSupportsNoOperation()
        {
            Isolated.Run(() =>
            {
                // Every XMLSession operation throws with its own message, and ReadParentProgram
                // fails with the Get message.
                TestSupport.NewContainer().RegisterType<IApplicationSession, XMLSession>();
                Assert.Equal("Add operation not supported", Assert.Throws<BaseException>(() => SessionManager.Add("k", "v")).Message);
                Assert.Equal("Get operation not supported", Assert.Throws<BaseException>(() => Utility.ReadParentProgram()).Message);
                Assert.Equal("Remove operation not supported", Assert.Throws<BaseException>(() => SessionManager.Remove("k")).Message);
                Assert.Equal("RemoveAll operation not supported", Assert.Throws<BaseException>(() => SessionManager.RemoveAll()).Message);
            });
        }
    }
}
