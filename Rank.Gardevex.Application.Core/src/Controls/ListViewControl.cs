using System;
using System.Linq;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    /// <summary>
    /// List view whose platform renderer can turn scrolling off and mark rows as selectable.
    /// </summary>
    public class ListViewControl : ListView
    {
        public static readonly BindableProperty DisableScrollProperty =
            BindableProperty.Create(nameof(DisableScroll), typeof(bool), typeof(ListViewControl), false);

        public static readonly BindableProperty SelectableProperty =
            BindableProperty.Create(nameof(Selectable), typeof(bool), typeof(ListViewControl), false);

        public ListViewControl()
        {
        }

        public event EventHandler Loaded;

        public bool DisableScroll
        {
            get { return (bool)GetValue(DisableScrollProperty); }
            set { SetValue(DisableScrollProperty, value); }
        }

        public bool Selectable
        {
            get { return (bool)GetValue(SelectableProperty); }
            set { SetValue(SelectableProperty, value); }
        }

        /// <summary>
        /// Scrolls back to the first row; an empty list stays as it is.
        /// </summary>
        public void ScrollToStart()
        {
            var first = ItemsSource?.Cast<object>().FirstOrDefault();
            if (first != null)
            {
                ScrollTo(first, ScrollToPosition.Start, false);
            }
        }
    }
}
