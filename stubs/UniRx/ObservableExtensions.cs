// Stand-in for UniRx (not on NuGet): the Subscribe overloads, handed to System.Reactive.
extern alias rx;

using System;
using RxSubscribe = rx::System.ObservableExtensions;

namespace UniRx
{
    /// <summary>
    /// Unlike UniRx, which also has overloads taking an onCompleted action, this stub offers only
    /// these three.
    /// </summary>
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source) => RxSubscribe.Subscribe(source);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => RxSubscribe.Subscribe(source, onNext);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
            RxSubscribe.Subscribe(source, onNext, onError);
    }
}
