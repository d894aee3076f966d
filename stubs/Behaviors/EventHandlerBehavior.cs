// Stand-in for the Behaviors package (not served): an event on an element runs its
// InvokeCommandAction children, which bind against the element's BindingContext.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;

using Xamarin.Forms;

namespace Behaviors
{
    [ContentProperty("Actions")]
    public class EventHandlerBehavior : Behavior<VisualElement>
    {
        private VisualElement associatedObject;
        private Delegate handler;
        private EventInfo eventInfo;

        public string EventName { get; set; }

        /// <summary>
        /// Only InvokeCommandAction items are held; the package's behavior accepts any of its
        /// actions.
        /// </summary>
        public IList<InvokeCommandAction> Actions { get; } = new List<InvokeCommandAction>();

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            associatedObject = bindable;
            bindable.BindingContextChanged += OnElementBindingContextChanged;
            OnElementBindingContextChanged(bindable, EventArgs.Empty);

            eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, typeof(EventHandlerBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)));
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            eventInfo.RemoveEventHandler(bindable, handler);
            bindable.BindingContextChanged -= OnElementBindingContextChanged;
            associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var action in Actions)
                action.BindingContext = BindingContext;
        }

        private void OnElementBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = associatedObject.BindingContext;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            foreach (var action in Actions)
                action.Execute(sender, eventArgs);
        }
    }

    public class InvokeCommandAction : BindableObject
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public IValueConverter Converter { get; set; }

        public void Execute(object sender, object eventArgs)
        {
            // The converter gets no parameter, and with no converter the raw event args go to the
            // command; this stub has no CommandParameter or ConverterParameter, which the
            // package's action has.
            var parameter = Converter != null ? Converter.Convert(eventArgs, typeof(object), null, CultureInfo.CurrentUICulture) : eventArgs;
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
