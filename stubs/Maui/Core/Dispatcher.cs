// Stand-in for .NET MAUI's Microsoft.Maui.Dispatching.IDispatcher and Dispatcher:
// work is posted to the SynchronizationContext of the thread that made the dispatcher (the host installs one and runs
// it after each command), or run at once when the thread has none (tests).
namespace Microsoft.Maui.Dispatching
{
    /// <summary>Runs work on the UI thread.</summary>
    public interface IDispatcher
    {
        /// <summary>Whether the caller is on another thread.</summary>
        bool IsDispatchRequired { get; }

        /// <summary>Queues <paramref name="action"/> on the UI thread.</summary>
        bool Dispatch(Action action);

        /// <summary>Queues <paramref name="action"/> after <paramref name="delay"/>.</summary>
        bool DispatchDelayed(TimeSpan delay, Action action);
    }

    /// <summary>The dispatcher of one thread.</summary>
    public sealed class Dispatcher : IDispatcher
    {
        [ThreadStatic]
        static Dispatcher current;

        readonly SynchronizationContext context;
        readonly int threadId;

        Dispatcher()
        {
            context = SynchronizationContext.Current;
            threadId = Environment.CurrentManagedThreadId;
        }

        /// <summary>The dispatcher of the calling thread.</summary>
        public static IDispatcher GetForCurrentThread() =>
            current is { } d && ReferenceEquals(d.context, SynchronizationContext.Current) ? d : current = new();

        /// <inheritdoc/>
        public bool IsDispatchRequired => Environment.CurrentManagedThreadId != threadId;

        /// <inheritdoc/>
        public bool Dispatch(Action action)
        {
            ArgumentNullException.ThrowIfNull(action);
            if (context != null)
                context.Post(_ => action(), null);
            else
                action();
            return true;
        }

        /// <inheritdoc/>
        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            ArgumentNullException.ThrowIfNull(action);
            Task.Delay(delay).ContinueWith(_ => Dispatch(action), TaskScheduler.Default);
            return true;
        }
    }
}
