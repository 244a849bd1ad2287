using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test body as a fresh start of the program: the engine, the game, the host and this
/// assembly are loaded anew, so no static state carries over, over a fresh GAME_DATA folder.
/// The body is a lambda that captures nothing.
/// </summary>
public static class Sandbox
{
    private static readonly string[] Fresh = { "Game", "Stubs", "Host", "Server", "Tests", "LitJson" };

    private class Context : AssemblyLoadContext
    {
        private readonly string dir;

        public Context(string dir) : base(true) { this.dir = dir; }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(dir, name.Name + ".dll");
            return Fresh.Contains(name.Name) && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }

    public static void Run(Action body)
    {
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Environment.SetEnvironmentVariable("GAME_DATA", data);
        try
        {
            RunIn(data, body.Method);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA", null);
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            try { Directory.Delete(data, true); } catch (IOException) { }
        }
    }

    /// <summary>Runs the body again as a restart over the same GAME_DATA folder.</summary>
    public static void Restart(Action body)
    {
        RunIn(Environment.GetEnvironmentVariable("GAME_DATA"), body.Method);
    }

    private static void RunIn(string data, MethodInfo m)
    {
        string dir = Path.GetDirectoryName(typeof(Sandbox).Assembly.Location);
        Context context = new Context(dir);
        Assembly tests = context.LoadFromAssemblyName(typeof(Sandbox).Assembly.GetName());
        Type type = tests.GetType(m.DeclaringType.FullName, true);
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .First(x => x.MetadataToken == m.MetadataToken);
        object target = null;
        if (!method.IsStatic)
        {
            FieldInfo cached = type.GetField("<>9", BindingFlags.Static | BindingFlags.Public);
            target = cached != null ? cached.GetValue(null) : Activator.CreateInstance(type);
        }
        try
        {
            method.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            tests.GetType("Play").GetMethod("Cleanup").Invoke(null, null);
        }
    }
}
