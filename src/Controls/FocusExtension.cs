using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace medicine.Controls
{
    /// <summary>
    /// The view models move focus by flipping an Is…Focused flag: bound to IsFocused, the element
    /// takes the focus whenever the flag changes, either way.
    /// </summary>
    public static class FocusExtension
    {
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusExtension),
                new PropertyMetadata(false, OnIsFocusedChanged));

        public static bool GetIsFocused(DependencyObject obj) => (bool)obj.GetValue(IsFocusedProperty);

        public static void SetIsFocused(DependencyObject obj, bool value) => obj.SetValue(IsFocusedProperty, value);

        private static void OnIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement element)
            {
                element.Dispatcher.BeginInvoke(DispatcherPriority.Input, new System.Action(() =>
                {
                    element.Focus();
                    Keyboard.Focus(element);
                }));
            }
        }
    }
}
