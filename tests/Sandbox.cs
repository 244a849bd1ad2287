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
        // In memory where the machine has it: the database syncs every write to disk, which costs
        // a second a row on some disks.
        string root = Directory.Exists("/dev/shm") ? "/dev/shm" : Path.GetTempPath();
        string data = Path.Combine(root, "game-test-" + Guid.NewGuid().ToString("N"));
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

    /// <summary>
    /// Fills this run's GAME_DATA with the data of a finished first start (Play.FirstStart), made
    /// once per test process in a program of its own.
    /// </summary>
    public static void CopyFirstStart()
    {
        string cache = Path.Combine(Directory.Exists("/dev/shm") ? "/dev/shm" : Path.GetTempPath(), "game-first-start-" + Environment.ProcessId);
        string data = Environment.GetEnvironmentVariable("GAME_DATA");
        if (!Directory.Exists(cache))
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            Directory.CreateDirectory(cache + ".tmp");
            Environment.SetEnvironmentVariable("GAME_DATA", cache + ".tmp");
            try
            {
                Action make = Play.FirstStart;
                RunIn(cache + ".tmp", make.Method);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_DATA", data);
                Environment.SetEnvironmentVariable("GAME_SERVER", server);
            }
            Directory.Move(cache + ".tmp", cache);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(cache, true);
        }
        foreach (string file in Directory.GetFiles(cache, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(data, Path.GetRelativePath(cache, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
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
