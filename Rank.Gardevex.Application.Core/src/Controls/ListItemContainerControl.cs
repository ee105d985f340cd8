/*
 * Builds a list of child controls from the bindable Items sequence, creating each child with the
 * item template factory from the container's Level and the item. When Items changes, ItemsChanged
 * clears the children and adds one control per item, placing the first with L.Top and the rest
 * with L.BelowPrev. It resizes and animates the container after each add, then raises
 * ItemsRendered once. Each child's LayoutChanged handler re-places that child and lays the
 * container out again straight away. Only a level-0 container subscribes to
 * InfoControlExpandFinishedMessage, and each such message runs CalculateLayout, which recurses
 * into children that implement ILayoutListItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Unity;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Pages.Info.Controls;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.PubSub;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class ListItemContainerControl : LayoutControl, ILayoutListItem
    {
        /// <summary>
        /// Resolved in the constructor and used only for the level-0 subscription.
        /// </summary>
        private IPubSub _pubsub;
        /// <summary>
        /// May be null, in which case ItemsChanged leaves the container with no children.
        /// </summary>
        private Func<int, object, LayoutControl> _itemTemplateFactory;
        /// <summary>
        /// Passed to the factory for every item, and 0 marks the container that listens for
        /// expand-finished messages.
        /// </summary>
        private int _level;

        /// <summary>
        /// Creates a level-0 container, so this overload always subscribes to expand-finished
        /// messages.
        /// </summary>
        public ListItemContainerControl(Func<int, object, LayoutControl> itemTemplateFactory)
            : this(itemTemplateFactory, 0)
        {
        }

        public ListItemContainerControl(Func<int, object, LayoutControl> itemTemplateFactory, int level)
        {
            ItemTemplateFactory = itemTemplateFactory;
            Level = level;
            // GardevexApplication.Current and its container must be set up before any of these
            // controls is constructed.
            _pubsub = GardevexApplication.Current.Container.Resolve<IPubSub>();

            // Only at the top level do we want to have these kind of events
            if (level == 0)
            {
                _pubsub.SubScribe<InfoControlExpandFinishedMessage>(this, (message) =>
                {
                    CalculateLayout();
                });
            }
        }

        /// <summary>
        /// The setter returns early for the same delegate, and otherwise raises a change whose name
        /// is read from the lambda expression instead of a string literal.
        /// </summary>
        protected Func<int, object, LayoutControl> ItemTemplateFactory
        {
            get { return _itemTemplateFactory; }
            set
            {
                if (_itemTemplateFactory == value)
                {
                    return;
                }

                _itemTemplateFactory = value;
                var expr = (System.Linq.Expressions.Expression<Func<ListItemContainerControl, Func<int, object, LayoutControl>>>)(l => l.ItemTemplateFactory);
                OnPropertyChanged(expr.GetPropertyName());
            }
        }


        /// <summary>
        /// Raised once per Items change after all children are built, and not raised when the
        /// factory is null because of the early return.
        /// </summary>
        public event EventHandler ItemsRendered;

        /// <summary>
        /// Property-changed callback for ItemsProperty: it rebuilds every child from newValue, and
        /// oldValue is not used.
        /// </summary>
        private static void ItemsChanged(BindableObject bindable, IEnumerable<object> oldValue, IEnumerable<object> newValue)
        {
            ListItemContainerControl control = bindable as ListItemContainerControl;
            // Children are cleared before the factory check, so a null factory still empties the
            // container.
            control.Children.Clear();
            if (control.ItemTemplateFactory == null)
            {
                return;
            }
            // A null newValue is treated as an empty sequence.
            foreach (object item in newValue ?? Enumerable.Empty<object>())
            {
                LayoutControl itemControl = control.ItemTemplateFactory(control.Level, item);

                control.Children.Add(itemControl);
                if (itemControl != null)
                {
                    L.FillX(itemControl);
                    // The handler closes over control and itemControl; the first child is not
                    // re-placed, and Layout is applied at once rather than animated.
                    itemControl.LayoutChanged += (s, e) =>
                    {
                        if (control.Children.First() != itemControl)
                        {
                            L.BelowPrev(itemControl);
                        }
                        L.Height(control, control.ActualHeight());
                        control.Layout(L.Rect(control));
                    };
                }

                // Count is 1 right after the first Add, so for items [a, b], a gets L.Top and b
                // gets L.BelowPrev.
                if (control.Children.Count == 1)
                {
                    L.Top(itemControl);
                }
                else
                {
                    L.BelowPrev(itemControl);
                }
                

                // Runs inside the loop, so the resize and the 250 ms animation start again after
                // every item rather than once at the end.
                UpdateLayout(control);
            }

            // Copying the event to a local before the null check keeps it from changing between
            // the check and the call.
            EventHandler handler = control.ItemsRendered;
            if (handler != null)
            {
                handler(control, new EventArgs());
            }
        }

        /// <summary>
        /// TwoWay binding with a null default, and ItemsChanged runs as the property-changed
        /// callback.
        /// </summary>
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create<ListItemContainerControl, IEnumerable<object>>(
                control => control.Items, null, BindingMode.TwoWay, null, ItemsChanged, null, null, null);

        public int Level 
        { 
            get
            { 
                return _level;
            }
            set
            {
                if (_level == value)
                {
                    return;
                }
                _level = value;
                OnPropertyChanged(((System.Linq.Expressions.Expression<Func<ListItemContainerControl, int>>)(
                    control => control.Level)).GetPropertyName());
            }
        }

        /// <summary>
        /// The setter compares by reference, and SetValue with a new value triggers ItemsChanged
        /// before the extra OnPropertyChanged call.
        /// </summary>
        public IEnumerable<object> Items
        {
            get { return (IEnumerable<object>)GetValue(ItemsProperty); }
            set
            {
                if (Items == value)
                {
                    return;
                }

                SetValue(ItemsProperty, value);
                OnPropertyChanged(((System.Linq.Expressions.Expression<Func<ListItemContainerControl, IEnumerable<object>>>)(
                    control => control.Items)).GetPropertyName());
            }
        }

        /// <summary>
        /// LayoutTo animates the control to the computed rectangle over 250 milliseconds.
        /// </summary>
        static void UpdateLayout(ListItemContainerControl control)
        {
            L.Height(control, control.ActualHeight());
            control.LayoutTo(L.Rect(control), 250);
        }

        /// <summary>
        /// Only ExpandableItemControl children get the call, and other children are skipped.
        /// </summary>
        public void ReloadVideos()
        {
            foreach (var item in Children.OfType<ExpandableItemControl>())
            {
                item.ReloadVideos();
            }
        }

        /// <summary>
        /// Calls L.BelowPrev on every child, the first included, and recurses into nested
        /// ILayoutListItem children before resizing and animating this container.
        /// </summary>
        public void CalculateLayout()
        {
            foreach (var item in Children)
            {
                L.BelowPrev(item);
                ILayoutListItem layoutItem = item as ILayoutListItem;
                if (layoutItem != null)
                {
                    layoutItem.CalculateLayout();
                }
            }
            UpdateLayout(this);
            DoLayoutAnimated();
        }
    }
}
