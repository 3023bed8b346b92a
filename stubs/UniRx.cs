// Stand-in for UniRx's Unity parts, handing the Rx work on to System.Reactive: the main thread's clock is a HistoricalScheduler that the host moves on.
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Scheduler
    {
        public static readonly HistoricalScheduler MainThread = new HistoricalScheduler();
    }

    public static class Observable
    {
        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, Scheduler.MainThread);
        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, Scheduler.MainThread);
        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => Rx.StartWith(source, value);
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);
        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) => Rx.Select(source, selector);
        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component component) => Rx.TakeUntil(source, component.Trigger<ObservableDisableTrigger>().onDisable);
        public static IDisposable AddTo(this IDisposable disposable, CompositeDisposable container) { container.Add(disposable); return disposable; }
        // nothing here destroys a component: what is tied to one lives as long as the app
        public static IDisposable AddTo(this IDisposable disposable, Component component) => disposable;
        // FromEvent would attach through the SynchronizationContext and could miss a click
        public static IObservable<Unit> OnClickAsObservable(this Button button) => Rx.Create<Unit>(o =>
        {
            Action call = () => o.OnNext(Unit.Default);
            button.onClick.AddListener(call);
            return () => button.onClick.RemoveListener(call);
        });
    }

    public class ReactiveProperty<T> : IObservable<T>
    {
        BehaviorSubject<T> subject = new BehaviorSubject<T>(default);
        public T Value
        {
            get => subject.Value;
            set { if (!EqualityComparer<T>.Default.Equals(subject.Value, value)) subject.OnNext(value); }
        }
        public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);
    }

    public class BoolReactiveProperty : ReactiveProperty<bool> { }

    public class FloatReactiveProperty : ReactiveProperty<float> { }
}

namespace UniRx.Triggers
{
    public class ObservableDisableTrigger : MonoBehaviour
    {
        internal Subject<Unit> onDisable = new Subject<Unit>();
        void OnDisable() => onDisable.OnNext(Unit.Default);
    }

    public class ObservablePointerDownTrigger : MonoBehaviour
    {
        internal Subject<PointerEventData> onPointerDown = new Subject<PointerEventData>();
        /// <summary>
        /// Fires only when called directly, as Scene.Press does; in UniRx the trigger is an
        /// IPointerDownHandler that Unity's event system calls on a real press.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData) => onPointerDown.OnNext(eventData);
    }

    public class ObservablePointerUpTrigger : MonoBehaviour
    {
        internal Subject<PointerEventData> onPointerUp = new Subject<PointerEventData>();
        public void OnPointerUp(PointerEventData eventData) => onPointerUp.OnNext(eventData);
    }

    public static class ObservableTriggerExtensions
    {
        internal static T Trigger<T>(this Component component) where T : MonoBehaviour, new() => component.GetComponent<T>() ?? component.gameObject.AddComponent<T>();
        public static IObservable<PointerEventData> OnPointerDownAsObservable(this Component component) => component.Trigger<ObservablePointerDownTrigger>().onPointerDown;
        public static IObservable<PointerEventData> OnPointerUpAsObservable(this Component component) => component.Trigger<ObservablePointerUpTrigger>().onPointerUp;
    }
}
