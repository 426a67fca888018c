// Stand-in for Behaviors.BehaviorPropertiesBase: a behavior holding actions that bind against the
// BindingContext of the element it is attached to, also when that is set after the behavior.
using Xamarin.Forms;

namespace Behaviors
{
    [ContentProperty("Actions")]
    public abstract class BehaviorPropertiesBase : Behavior<VisualElement>
    {
        public static readonly BindableProperty ActionsProperty =
            BindableProperty.Create("Actions", typeof(BindableObjectCollection), typeof(BehaviorPropertiesBase),
                defaultValueCreator: bindable => new BindableObjectCollection());

        public BindableObjectCollection Actions => (BindableObjectCollection)GetValue(ActionsProperty);

        protected VisualElement AssociatedObject { get; private set; }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            AssociatedObject = bindable;
            bindable.BindingContextChanged += OnBindingContextChanged;
            OnBindingContextChanged(bindable, null);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        void OnBindingContextChanged(object sender, System.EventArgs e)
        {
            BindingContext = AssociatedObject?.BindingContext;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var acao in Actions)
                SetInheritedBindingContext(acao, BindingContext);
        }
    }
}
