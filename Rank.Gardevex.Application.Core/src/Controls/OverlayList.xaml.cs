/*
 * Builds a vertical stack of OverlayListItem controls from a bindable array of OverlayItemModel.
 * Setting Items runs ItemsChanged, which clears the old children and creates one item for each
 * WebView or Label model, placing each at the top or below the previous child. Each item's
 * LayoutChanged handler re-stacks that item and resizes the list, so the stack follows later size
 * changes of its items.
 */
namespace Rank.Gardevex.Application.Core.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Rank.Gardevex.Application.Core.Models;
    using Rank.Gardevex.Application.Core.Support;
    using Xamarin.Forms;

    public partial class OverlayList : LayoutControl
    {
        public OverlayList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// One-way binding; ItemsChanged runs whenever the value changes.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create<OverlayList, OverlayItemModel[]>(
            p => p.Items, default(OverlayItemModel[]), BindingMode.OneWay, null, ItemsChanged);

        private static void ItemsChanged(
            BindableObject bindable,
            OverlayItemModel[] oldValue,
            OverlayItemModel[] newValue)
        {
            var overlayList = (OverlayList)bindable;

            // 0. Empty
            overlayList.Children.Clear();

            // 1. Check if it is not null
            // 2. If it's not null - add routines
            if (newValue == null)
            {
                // With null, the list stays empty and no layout pass runs.
                return;
            }

            // 3. Build routine items List
            for (var i = 0; i < newValue.Length; i++)
            {
                LayoutControl itemControl = null;

                // *. Build webview
                if (newValue[i].ViewType == OverlayItemType.WebView)
                {
                    var model = newValue[i];
                    // Tags are stripped first, and the result is written back to the model's
                    // Description before the model is passed to the item.
                    model.Description = RemoveTags(model.Description);
                    // The flag is true for every item but the last; with 3 items the flags are
                    // true, true, false.
                    itemControl = new OverlayListItem(model, i < newValue.Length - 1);
                    overlayList.Children.Add(itemControl);
                }

                // *. Build simple text
                if (newValue[i].ViewType == OverlayItemType.Label)
                {
                    itemControl = new OverlayListItem(newValue[i], i < newValue.Length - 1);
                    overlayList.Children.Add(itemControl);
                }

                // Models of any other view type produce no control and are skipped.
                if (itemControl != null)
                {
                    // *. Size
                    itemControl.Width(itemControl.ActualWidth());

                    // *. Move below to previous element if this is not the first element
                    //    Assign event that will change item position when size of previous item is changed.
                    itemControl.LayoutChanged += (s, e) =>
                        {
                            // itemControl is declared inside the loop, so each handler captures
                            // its own item rather than the last one built.
                            if (overlayList.Children.First() != itemControl)
                            {
                                itemControl.BelowPrev(0);
                            }

                            overlayList.Height(overlayList.ActualHeight());
                            overlayList.Layout(overlayList.Rect());
                        };

                    // *. Position of item
                    if (overlayList.Children.Count == 1)
                    {
                        // A count of 1 means this item is the first child added.
                        itemControl.Top(0);
                    }
                    else
                    {
                        itemControl.BelowPrev(0);
                    }
                }

                // Runs on every iteration, even when no control was added.
                overlayList.Height(overlayList.ActualHeight());
                overlayList.Width(overlayList.ParentView.Width);
            }

            // One final layout pass after all items are placed.
            overlayList.Layout(overlayList.Rect());
        }

        /// <summary>
        /// Removes all html tags in source string.
        /// </summary>
        /// <param name="source">source string</param>
        /// <returns>source without html tags</returns>
        private static string RemoveTags(string source)
        {
            // The lazy match removes each tag on its own, so "a<b>c<d>" becomes "ac" rather than
            // "a".
            var expression = new Regex(@"<.*?>");
            return expression.Replace(source, string.Empty);
        }

        public OverlayItemModel[] Items
        {
            get { return (OverlayItemModel[])GetValue(ItemsProperty); }
            set
            {
                this.SetValue(ItemsProperty, value);
                this.OnPropertyChanged("Items");
            }
        }
    }
}
