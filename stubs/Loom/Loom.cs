// Stand-in for Loom (the thread helper): RunAsync runs the work on the thread pool, in flight for the engine
// until it ends; an exception it throws is logged, never thrown across the pool.
using System;
using System.Threading;
using UnityEngine;

public class Loom
{
    public static void RunAsync(Action a)
    {
        Engine.BeginWork();
        ThreadPool.QueueUserWorkItem(_ =>
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            finally
            {
                Engine.EndWork();
            }
        });
    }
}
