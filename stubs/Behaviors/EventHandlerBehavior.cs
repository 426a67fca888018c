// Stand-in for Behaviors.EventHandlerBehavior: on the named event of the element it is attached
// to, runs its actions with the event's args.
using System;
using System.Reflection;
using Xamarin.Forms;

namespace Behaviors
{
    public class EventHandlerBehavior : BehaviorPropertiesBase
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create("EventName", typeof(string), typeof(EventHandlerBehavior));

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        EventInfo evento;
        Delegate manipulador;

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            evento = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"EventHandlerBehavior: no event '{EventName}' on {bindable.GetType().Name}");
            manipulador = Delegate.CreateDelegate(evento.EventHandlerType, this,
                typeof(EventHandlerBehavior).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            evento.AddEventHandler(bindable, manipulador);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            evento?.RemoveEventHandler(bindable, manipulador);
            base.OnDetachingFrom(bindable);
        }

        void OnEvent(object sender, object eventArgs)
        {
            // Only InvokeCommandAction entries run here; the Behaviors library runs every IAction
            // in Actions.
            foreach (var acao in Actions)
                (acao as InvokeCommandAction)?.Execute(sender, eventArgs);
        }
    }
}
