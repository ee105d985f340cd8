/*
 * Extends the Xamarin.Forms web view with bindable properties a view model can bind to: two
 * cancellable commands, a jQuery selector string, a JavaScript string, and two flags that bind
 * two-way by default. None of the properties registers a change callback, so this class only
 * stores values and raises notifications. Each property setter returns early when the value has
 * not changed, then stores the new value and raises a change notification. The Tapped event is
 * raised only when some other code calls RaiseTapped.
 */
using System;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class WebViewControl : WebView
    {
        /// <summary>
        /// Holds no command by default, so whatever raises it must allow for null.
        /// </summary>
        public static readonly BindableProperty PageLoadedCommandProperty =
            BindableProperty.Create<WebViewControl, CancellableCommand>(control => control.PageLoadedCommand, null, propertyChanged: null);

        public static readonly BindableProperty JQuerySelectorProperty =
            BindableProperty.Create<WebViewControl, string>(control => control.JQuerySelector, null, propertyChanged: null);

        public static readonly BindableProperty ExecuteJavascriptProperty =
            BindableProperty.Create<WebViewControl, string>(control => control.ExecuteJavascript, null, propertyChanged: null);

        public static readonly BindableProperty UrlLoadingCommandProperty =
            BindableProperty.Create<WebViewControl, CancellableCommand>(control => control.UrlLoadingCommand, null, propertyChanged: null);

        /// <summary>
        /// Defaults to two-way binding, so a value written on the control side flows back to the
        /// bound source without the binding having to ask for it.
        /// </summary>
        public static readonly BindableProperty LoadingCompletedProperty =
            BindableProperty.Create<WebViewControl, bool>(control => control.LoadingCompleted, false, BindingMode.TwoWay);

        /// <summary>
        /// Starts false; like LoadingCompleted, it binds two-way unless the binding sets another
        /// mode.
        /// </summary>
        public static readonly BindableProperty DisableScrollingProperty =
            BindableProperty.Create<WebViewControl, bool>(control => control.DisableScrolling, false, BindingMode.TwoWay);

        public event EventHandler Tapped;

        /// <summary>
        /// Raises Tapped on the calling thread with a fresh empty EventArgs; with no subscribers it
        /// does nothing.
        /// </summary>
        public void RaiseTapped()
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot leave a null reference to invoke.
            var tapped = Tapped;
            if (tapped != null) tapped(this, new EventArgs());
        }

        public bool DisableScrolling
        {
            get { return (bool)GetValue(DisableScrollingProperty); }
            set
            {
                // Assigning the same value again stores nothing and raises no notification.
                if (DisableScrolling == value)
                    return;

                SetValue(DisableScrollingProperty, value);
                OnPropertyChanged("DisableScrolling");
            }
        }

        public bool LoadingCompleted
        {
            get { return (bool)GetValue(LoadingCompletedProperty); }
            set
            {
                if (LoadingCompleted == value)
                    return;

                SetValue(LoadingCompletedProperty, value);
                OnPropertyChanged("LoadingCompleted");
            }
        }

        public CancellableCommand PageLoadedCommand
        {
            get { return (CancellableCommand)GetValue(PageLoadedCommandProperty); }
            set
            {
                if (PageLoadedCommand == value)
                    return;

                SetValue(PageLoadedCommandProperty, value);
                OnPropertyChanged("PageLoadedCommand");
            }
        }

        public string JQuerySelector
        {
            get { return (string)GetValue(JQuerySelectorProperty); }
            set
            {
                // The ordinal comparison is exact and case-sensitive, so "Div" and "div" count as
                // a change, while null compared with null counts as no change.
                if (String.Equals(JQuerySelector, value, StringComparison.Ordinal))
                    return;

                SetValue(JQuerySelectorProperty, value);
                OnPropertyChanged("JQuerySelector");
            }
        }

        public string ExecuteJavascript
        {
            get { return (string)GetValue(ExecuteJavascriptProperty); }
            set
            {
                // As with the selector, this is an exact ordinal check, so assigning the same
                // script text a second time does not raise a notification.
                if (String.Equals(ExecuteJavascript, value, StringComparison.Ordinal))
                    return;

                SetValue(ExecuteJavascriptProperty, value);
                OnPropertyChanged("ExecuteJavascript");
            }
        }

        public CancellableCommand UrlLoadingCommand
        {
            get { return (CancellableCommand)GetValue(UrlLoadingCommandProperty); }
            set
            {
                if (UrlLoadingCommand == value)
                    return;

                SetValue(UrlLoadingCommandProperty, value);
                OnPropertyChanged("UrlLoadingCommand");
            }
        }
    }
}
