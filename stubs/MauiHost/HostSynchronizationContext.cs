// Stand-in for the phone's UI thread: a single-threaded SynchronizationContext whose queued work (await continuations,
// Dispatcher.Dispatch) the host runs after each command, so that async handlers finish before the next one.
using System.Collections.Concurrent;

namespace MauiHost;

/// <summary>The UI thread's work queue.</summary>
public sealed class HostSynchronizationContext : SynchronizationContext
{
    readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = [];
    readonly int threadId = Environment.CurrentManagedThreadId;

    /// <summary>Raised when queued work throws.</summary>
    public event Action<Exception> Error;

    /// <inheritdoc/>
    public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

    /// <inheritdoc/>
    public override void Send(SendOrPostCallback d, object state)
    {
        if (Environment.CurrentManagedThreadId == threadId)
        {
            d(state);
            return;
        }
        using ManualResetEventSlim done = new();
        Post(s =>
        {
            try
            {
                d(s);
            }
            finally
            {
                done.Set();
            }
        }, state);
        done.Wait();
    }

    /// <inheritdoc/>
    public override SynchronizationContext CreateCopy() => this;

    /// <summary>Runs queued work until none came for <paramref name="idle"/> and no work waits for a thread of the pool (work
    /// done on other threads may still post back), or until <paramref name="limit"/> passed.</summary>
    public void Pump(TimeSpan idle, TimeSpan limit)
    {
        var end = DateTime.UtcNow + limit;
        while (DateTime.UtcNow < end)
        {
            if (!queue.TryTake(out var work, idle))
            {
                if (ThreadPool.PendingWorkItemCount > 0)
                    continue; // work the app handed to other threads (Task.Factory.StartNew) has not started yet
                return;
            }
            try
            {
                work.Callback(work.State);
            }
            catch (Exception ex)
            {
                Error?.Invoke(ex);
            }
        }
    }
}
