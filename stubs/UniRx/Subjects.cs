// Stand-in for UniRx (not on NuGet): Subject, Unit, Disposable and CompositeDisposable, handed to
// System.Reactive.
extern alias rx;

using System;

namespace UniRx
{
    public sealed class Subject<T> : IObservable<T>, IObserver<T>, IDisposable
    {
        private readonly rx::System.Reactive.Subjects.Subject<T> _inner = new rx::System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value) => _inner.OnNext(value);

        public void OnError(Exception error) => _inner.OnError(error);

        public void OnCompleted() => _inner.OnCompleted();

        public IDisposable Subscribe(IObserver<T> observer) => _inner.Subscribe(observer);

        public void Dispose() => _inner.Dispose();
    }

    /// <summary>
    /// Has no == or != operators, unlike UniRx's Unit.
    /// </summary>
    public readonly struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();

        public bool Equals(Unit other) => true;

        public override bool Equals(object obj) => obj is Unit;

        public override int GetHashCode() => 0;

        public override string ToString() => "()";
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = rx::System.Reactive.Disposables.Disposable.Empty;
    }

    /// <summary>
    /// Only Add and Dispose; UniRx's also has Remove, Clear and Count.
    /// </summary>
    public sealed class CompositeDisposable : IDisposable
    {
        private readonly rx::System.Reactive.Disposables.CompositeDisposable _inner = new rx::System.Reactive.Disposables.CompositeDisposable();

        public void Add(IDisposable item) => _inner.Add(item);

        public void Dispose() => _inner.Dispose();
    }
}
