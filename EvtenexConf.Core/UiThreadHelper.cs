namespace EvtenexConf.Core;

/// <summary>Remembers the UI thread so model notifications reach bound controls there.</summary>
public static class UiThreadHelper
{
    private sealed class Ui
    {
        public SynchronizationContext Context = null!;
        public int ThreadId;
    }

    private static volatile Ui? _ui;

    /// <summary>Records <paramref name="context"/> and the calling thread as the UI thread; null clears it.</summary>
    public static void SetContext(SynchronizationContext? context) =>
        _ui = context == null ? null : new Ui { Context = context, ThreadId = Thread.CurrentThread.ManagedThreadId };

    /// <summary>Runs <paramref name="action"/> now on the UI thread or without a context, else posts it there.</summary>
    internal static void Raise(Action action)
    {
        Ui? ui = _ui;
        if (ui == null || ui.ThreadId == Thread.CurrentThread.ManagedThreadId) action();
        else ui.Context.Post(_ => action(), null);
    }
}
