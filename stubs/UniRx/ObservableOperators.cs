// Stand-in for UniRx, which is not served: the operators that the scripts call, handed on to
// System.Reactive.
using System;

namespace UniRx
{
    public static class ObservableOperators
    {
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) =>
            System.Reactive.Linq.Observable.Where(source, predicate);

        public static IObservable<T> Take<T>(this IObservable<T> source, int count) =>
            System.Reactive.Linq.Observable.Take(source, count);

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector) =>
            System.Reactive.Linq.Observable.Select(source, selector);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            ObservableExtensions.Subscribe(source, onNext);
    }
}
