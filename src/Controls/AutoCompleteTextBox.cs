/*
 * Turns a TextBox into a search box. Each text change filters ItemsSource into a ListBox inside a
 * popup under the box, arrow keys move the highlight, and Enter or a click sets SelectedItem,
 * whose change writes the item's text back. Two flags keep these paths from feeding each other:
 * showingSelection stops that write-back from filtering again, and typing stops the clearing of a
 * choice from overwriting what was typed.
 */
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace medicine.Controls
{
    /// <summary>
    /// A text box that searches ItemsSource through the filter interface: typing lists the items
    /// whose filter(text) is true, Enter takes the item whose enter(text) is true or else the
    /// highlighted one. The chosen item shows as its ToString().
    /// </summary>
    public class AutoCompleteTextBox : TextBox
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(AutoCompleteTextBox));

        /// <summary>
        /// Two-way by default, so a binding gets the choice back without Mode=TwoWay;
        /// OnSelectedItemChanged runs on every change, including changes that come from the
        /// binding.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(AutoCompleteTextBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        private readonly ListBox list = new ListBox { MaxHeight = 300, MinWidth = 250 };
        private readonly Popup popup;
        /// <summary>
        /// Set only while OnSelectedItemChanged writes Text, so OnTextChanged ignores that write.
        /// </summary>
        private bool showingSelection;
        /// <summary>
        /// Set only while OnTextChanged clears SelectedItem.
        /// </summary>
        private bool typing;

        public AutoCompleteTextBox()
        {
            // StaysOpen false closes the popup on a click outside it.
            popup = new Popup
            {
                Child = list,
                PlacementTarget = this,
                Placement = PlacementMode.Bottom,
                StaysOpen = false
            };
            list.PreviewMouseLeftButtonUp += (s, e) =>
            {
                // The container test means a click on the scrollbar or on empty space chooses
                // nothing; only a click on an item does.
                if (ItemsControl.ContainerFromElement(list, e.OriginalSource as DependencyObject) is ListBoxItem && list.SelectedItem != null)
                    Choose(list.SelectedItem);
            };
            LostKeyboardFocus += (s, e) =>
            {
                // Focus moving into the list, as on a click, keeps the popup open; focus going
                // anywhere else closes it.
                if (!(e.NewFocus is Visual v && (v == list || list.IsAncestorOf(v)))) popup.IsOpen = false;
            };
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (AutoCompleteTextBox)d;
            // A choice dropped by typing keeps the typed text.
            if (box.typing) return;
            box.showingSelection = true;
            box.Text = e.NewValue?.ToString() ?? "";
            // The caret goes to the end so typing continues after the chosen text.
            box.CaretIndex = box.Text.Length;
            box.showingSelection = false;
            box.popup.IsOpen = false;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (showingSelection) return;
            // Typing over a chosen item drops the choice.
            if (SelectedItem != null && SelectedItem.ToString() != Text)
            {
                typing = true;
                SelectedItem = null;
                typing = false;
            }
            if (string.IsNullOrEmpty(Text) || ItemsSource == null)
            {
                popup.IsOpen = false;
                return;
            }
            // Items that don't implement filter are skipped; a new list is built each time, so the
            // ListBox rebinds.
            var found = ItemsSource.OfType<filter>().Where(x => x.filter(Text)).ToList();
            list.ItemsSource = found;
            // The first match is highlighted so Enter alone takes it.
            list.SelectedIndex = found.Count > 0 ? 0 : -1;
            popup.IsOpen = found.Count > 0;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down when popup.IsOpen:
                    // Stops at the last item instead of wrapping; Up likewise stops at the first.
                    if (list.SelectedIndex < list.Items.Count - 1) list.SelectedIndex++;
                    list.ScrollIntoView(list.SelectedItem);
                    e.Handled = true;
                    break;
                case Key.Up when popup.IsOpen:
                    if (list.SelectedIndex > 0) list.SelectedIndex--;
                    list.ScrollIntoView(list.SelectedItem);
                    e.Handled = true;
                    break;
                // Not marked handled, so the key still reaches other handlers.
                case Key.Escape:
                    popup.IsOpen = false;
                    break;
                case Key.Enter:
                    // An exact enter match wins over the highlight, even with the popup closed;
                    // only when nothing matches does the highlighted item count, and only while
                    // the list is showing.
                    object item = ItemsSource?.OfType<filter>().FirstOrDefault(x => x.enter(Text));
                    if (item == null && popup.IsOpen) item = list.SelectedItem;
                    if (item != null)
                    {
                        Choose(item);
                        e.Handled = true;
                    }
                    break;
            }
            base.OnPreviewKeyDown(e);
        }

        private void Choose(object item)
        {
            popup.IsOpen = false;
            SelectedItem = item;
            // Focus comes back to the box after a click in the list.
            Focus();
        }
    }
}
