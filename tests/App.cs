using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;

// Runs a test's body as a new run of the app: the game and the stand-ins load afresh (every static new), with a
// persistentDataPath of the test's own, as a fresh start of the player does. A run fails if the game threw.
static class App
{
    class RunContext : AssemblyLoadContext
    {
        public RunContext() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            // Only these assemblies load anew into the run's context, so their statics start fresh
            // each run; null lets the rest come from the default context, shared by all runs.
            if (name.Name == "Game" || name.Name == "Stubs" || name.Name == "SlotsPlayer")
                return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            return null;
        }
    }

    static bool Inside
    {
        get { return AssemblyLoadContext.GetLoadContext(typeof(App).Assembly) != AssemblyLoadContext.Default; }
    }

    public static string NewDir()
    {
        return Path.Combine(Path.GetTempPath(), "slots-tests", Guid.NewGuid().ToString("N"));
    }

    // Outside a run: runs the calling test in a new run and answers true, so that the test returns. Inside: false.
    public static bool Start(object test, [CallerMemberName] string method = null)
    {
        if (Inside) return false;
        Run(test, method, NewDir());
        return true;
    }

    // Runs the named method of the test's class in a new run over the given saved data.
    public static void Run(object test, string method, string dir)
    {
        var context = new RunContext();
        try
        {
            // The test assembly loads again inside the context, so Enter and the test type run
            // from that copy.
            Assembly tests = context.LoadFromAssemblyPath(typeof(App).Assembly.Location);
            MethodInfo enter = tests.GetType(typeof(App).FullName).GetMethod(nameof(Enter), BindingFlags.Static | BindingFlags.NonPublic);
            enter.Invoke(null, new object[] { dir, test.GetType().FullName, method });
        }
        catch (TargetInvocationException e)
        {
            // Rethrows the test's own exception with its stack, not the reflection wrapper.
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            // Unloading runs even when the test failed, so no run's statics outlive it.
            context.Unload();
        }
    }

    static void Enter(string dir, string type, string method)
    {
        StandIn.Reset(dir);
        Type testType = typeof(App).Assembly.GetType(type);
        MethodInfo body = testType.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try
        {
            body.Invoke(Activator.CreateInstance(testType), null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        // A run fails on the first exception recorded in StandIn.exceptions even when the test
        // body returned normally.
        if (StandIn.exceptions.Count > 0) throw new Exception("The game threw during the run", StandIn.exceptions[0]);
    }
}
