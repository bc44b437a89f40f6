// Stand-in for UniRx (not on NuGet): the Observable operators that project code calls, handed to
// System.Reactive. ObserveOnMainThread observes on the player loop's SynchronizationContext, and
// Timer fires there too, as UniRx's main-thread scheduler does.
extern alias rx;

using System;
using Rx = rx::System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => Rx.Create(subscribe);

        public static IObservable<T> Start<T>(Func<T> function) => Rx.Start(function);

        public static IObservable<long> Timer(TimeSpan dueTime) =>
            Rx.Timer(dueTime, new rx::System.Reactive.Concurrency.SynchronizationContextScheduler(UnityEngine.PlayerLoop.MainThreadContext));

        public static IObservable<T> Repeat<T>(this IObservable<T> source) => Rx.Repeat(source);

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector) => Rx.Select(source, selector);

        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);

        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) => Rx.TakeUntil(source, other);

        public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction) => Rx.Finally(source, finallyAction);

        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) =>
            Rx.ObserveOn(source, UnityEngine.PlayerLoop.MainThreadContext);
    }
}
