using System;
using System.Reflection;

namespace Infra.Tests
{
    /// <summary>
    /// Runs a test body in a fresh AppDomain, as a site of its own: CacheManager and SessionManager pick
    /// their provider once per process, so each provider gets its own domain.
    /// </summary>
    public static class Isolated
    {
        /// <summary>The body must capture nothing (it is called afresh in the other domain).</summary>
        public static void Run(Action body)
        {
            Run(body.Method, null);
        }

        public static void Run<TArg>(Action<TArg> body, TArg arg)
        {
            Run(body.Method, arg);
        }

        private static void Run(MethodInfo m, object arg)
        {
            AppDomain domain = AppDomain.CreateDomain("isolated", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                Runner runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
                string failure = runner.Invoke(m.DeclaringType.AssemblyQualifiedName, m.MetadataToken, arg);
                if (failure != null) throw new Xunit.Sdk.XunitException(failure);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private sealed class Runner : MarshalByRefObject
        {
            public string Invoke(string typeName, int token, object arg)
            {
                Type type = Type.GetType(typeName, true);
                MethodBase m = type.Module.ResolveMethod(token);
                try
                {
                    m.Invoke(m.IsStatic ? null : Activator.CreateInstance(type, true), m.GetParameters().Length == 0 ? null : new[] { arg });
                    return null;
                }
                catch (TargetInvocationException ex)
                {
                    return ex.InnerException.ToString();
                }
            }
        }
    }
}
