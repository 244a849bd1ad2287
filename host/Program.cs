using System;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;

/// <summary>
/// The engine's part and no more: registers what each scene holds, loads Scene.Loading and runs
/// frames at 40 a second until Ctrl-C or SIGTERM, then quits the application.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        using (CancellationTokenSource stop = new CancellationTokenSource())
        {
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Cancel(); };
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, ctx => { ctx.Cancel = true; stop.Cancel(); }))
            {
                Scenes.Register();
                EnginePlayer.LoadFirstScene(Scene.Loading.ToString());
                EnginePlayer.Run(stop.Token);
                EnginePlayer.Quit();
            }
        }
        return 0;
    }
}
