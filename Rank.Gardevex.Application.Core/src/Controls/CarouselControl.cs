/*
 * Shows a horizontal window of views around the selected model. A change to Items, or a change to
 * SelectedItem made from outside, rebuilds the window through Render, which makes one TView per
 * index from GetBufferedIndexes; LayoutChildren then places the views side by side from the
 * current one. A swipe from a child view or a call to Shift that is allowed to start animates
 * every view by one slot. Then, on the main thread, it moves SelectedItem one step, adds a view at
 * the leading edge and may drop one at the trailing edge instead of rebuilding. _shiftQueue,
 * guarded by _sync, limits overlapping shifts, and _doLayout keeps layout passes from moving views
 * during a rebuild or animation; about a second after the last shift, SelectionEasedCommand runs
 * with the selection if it can execute.
 */
using System;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Support;
using System.Windows.Input;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Rank.Gardevex.Application.Core.Controls {
    /// <summary>
    /// TView must be creatable with new() because one view is built per model; TModel is a
    /// reference type, so views are matched to the selection by reference.
    /// </summary>
    public class CarouselControl<TView, TModel> : LayoutControl<TView> where TView : View, ICarouselView, new() where TModel : class {

        #region Parts

        /// <summary>
        /// False while Render adds children and while a shift animation runs, so LayoutChildren
        /// returns without moving views; it is set back to true before each ForceLayout.
        /// </summary>
        private bool _doLayout = true;
        /// <summary>
        /// Lock for _shiftQueue; StartShift calls CanShift while already holding it, which works
        /// because the lock is re-entrant.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Token source of the pending selection-eased delay; each shift cancels the previous one,
        /// so only the last shift in a burst runs the command.
        /// </summary>
        private CancellationTokenSource _cts = null;
        /// <summary>
        /// True while a shift writes SelectedItem, so SelectionChanged skips Render and the
        /// animated views stay in place.
        /// </summary>
        private bool _isInternalUpdate = false;
        /// <summary>
        /// False only when Items has exactly one model (an empty list sets it true); when false the
        /// window holds just the selected view and IsLooping is false.
        /// </summary>
        private bool _allowLooping = false;
        /// <summary>
        /// Records that ItemsChanged hid the control, so IsVisible is set back to true only if this
        /// control was the one that hid it.
        /// </summary>
        private bool _hiddenWhenEmpty = false;

        #endregion

        #region Constructors

        public CarouselControl() => ShouldLoop = false;

        #endregion

        #region Properties

        public ICommand SelectionEasedCommand { get => (ICommand)GetValue(SelectionEasedCommandProperty); set { if (SelectionEasedCommand == value) return; SetValue(SelectionEasedCommandProperty, value); OnPropertyChanged(); } }

        public TModel SelectedItem { get => (TModel)GetValue(SelectedItemProperty); set { if (Equals(SelectedItem, value)) return; SetValue(SelectedItemProperty, value); OnPropertyChanged(); } }

        public IEnumerable<TModel> Items { get => (IEnumerable<TModel>)GetValue(ItemsProperty); set { if (Items == value) return; SetValue(ItemsProperty, value); OnPropertyChanged(); } }

        public int BufferSize { get => (int)GetValue(BufferSizeProperty); set { if (BufferSize == value) return; SetValue(BufferSizeProperty, value); OnPropertyChanged(); } }

        /// <summary>
        /// Percentage of the width left over beside the current view that goes to its left: 0 puts
        /// the current view at the left edge, 100 at the right edge.
        /// </summary>
        public decimal ItemStartPercent { get => (decimal)GetValue(ItemStartPercentProperty); set { if (decimal.Equals(ItemStartPercent, value)) return; SetValue(ItemStartPercentProperty, value); OnPropertyChanged(); } }

        /// <summary>
        /// Horizontal shift and timing from a scrollable child; TranslationChanged passes them to
        /// every scrollable child so all views drag together.
        /// </summary>
        public Tuple<decimal, uint> ItemsTranslation { get => (Tuple<decimal, uint>)GetValue(ItemsTranslationProperty); set { if (ItemsTranslation == value) return; SetValue(ItemsTranslationProperty, value); OnPropertyChanged(); } }

        /// <summary>
        /// Also raises a change for IsLooping, which is derived from this value.
        /// </summary>
        public bool ShouldLoop { get => (bool)GetValue(ShouldLoopProperty); set { if (ShouldLoop == value) return; SetValue(ShouldLoopProperty, value); OnPropertyChanged(nameof(IsLooping)); OnPropertyChanged(); } }

        /// <summary>
        /// When true, a shift cannot start while another is in progress; see CanShift.
        /// </summary>
        public bool ExclusiveShifting { get => exclusiveShifting; set { if (exclusiveShifting == value) return; exclusiveShifting = value; OnPropertyChanged(); } }

        /// <summary>
        /// A selection set from outside rebuilds the window; shifts set _isInternalUpdate so their
        /// animated views are kept.
        /// </summary>
        private static void SelectionChanged(BindableObject bindable, TModel oldvalue, TModel newvalue) { var control = (CarouselControl<TView, TModel>)bindable; if (!control._isInternalUpdate) control.Render(); }

        /// <summary>
        /// Clears the views, hides the control for a null or empty list, then selects the first
        /// model. If the first model already equals the selection, the setter would do nothing, so
        /// Render is called directly to rebuild.
        /// </summary>
        private static void ItemsChanged(BindableObject bindable, IEnumerable<TModel> oldValue, IEnumerable<TModel> newValue)
        {
            var control = (CarouselControl<TView, TModel>)bindable;
            control.Children.Clear();
            var models = newValue == null ? Enumerable.Empty<TModel>().ToArray() : newValue.ToArray();
            if ((newValue == null) || (models.Length == 0))
            {
                control.IsVisible = false;
                control._hiddenWhenEmpty = true;
            }
            else if (control._hiddenWhenEmpty)
            {
                control.IsVisible = true;
                control._hiddenWhenEmpty = false;
            }
            control._allowLooping = models.Length != 1;
            var first = models.FirstOrDefault();
            if (Equals(control.SelectedItem, first)) control.Render();
            else control.SelectedItem = first;
        }

        #region Extended Properties

        private IEnumerable<TView> ItemViews => Children;

        /// <summary>
        /// Models of the current views in on-screen order; the shifts read its first and last
        /// entries to find the window edges.
        /// </summary>
        private IEnumerable<TModel> CachedItems => ItemViews.Select(c => c.BindingContext as TModel);

        /// <summary>
        /// First view whose BindingContext is the selected model by reference; null when none
        /// matches, which stops both layout and shifts.
        /// </summary>
        private TView CurrentItem => ItemViews.FirstOrDefault(i => i.BindingContext == SelectedItem);

        /// <summary>
        /// Horizontal space between neighbouring views, added to the view width for both layout
        /// offsets and shift distance.
        /// </summary>
        public decimal ItemGap { get => itemGap; set { if (decimal.Equals(itemGap, value)) return; itemGap = value; OnPropertyChanged(); } }

        private bool IsLooping => ShouldLoop && _allowLooping;

        #endregion

        #endregion

        #region Functions

        /// <summary>
        /// Wraps forward past the end. Example with 4 items: index 3 and diff 2 gives 3 + 2 = 5,
        /// which is past 3, so the result is 2 - 4 + 3 = 1. diff may be at most the item count.
        /// </summary>
        private int GetNextItemIndex(int index, int diff = 1)
        {
            var itemCount = Items.Count();
            if (index < 0 || index >= itemCount) throw new ArgumentException($"invalid index: {index}");
            if (diff > itemCount) throw new ArgumentException($"invalid difference: {diff}");

            if (index + diff <= itemCount - 1) return index + diff;

            return diff - itemCount + index;
        }

        /// <summary>
        /// Wraps backward past the start. Example with 4 items: index 1 and diff 3 gives 1 - 3 &lt;
        /// 0, so excessDiff is 2 and the result is 4 - 2 = 2. diff may be at most the item count.
        /// </summary>
        private int GetPreviousItemIndex(int index, int diff = 1)
        {
            var itemCount = Items.Count();
            if (index < 0 || index >= itemCount) throw new ArgumentException($"invalid index: {index}");
            if (diff > itemCount) throw new ArgumentException($"invalid difference: {diff}");

            if (index - diff >= 0) return index - diff;

            var excessDiff = diff - index;
            return itemCount - excessDiff;
        }

        /// <summary>
        /// Lists indexes in screen order: up to bufferSize before the selection from farthest to
        /// nearest, then the selection, then up to bufferSize after it. Without looping, indexes
        /// past either end are skipped; with _allowLooping false only the selection is returned.
        /// Example with 5 items, bufferSize 2, no looping, selectedIndex 1: 0, 1, 2, 3. With
        /// looping, a bufferSize above the item count makes the index helpers throw.
        /// </summary>
        private IEnumerable<int> GetBufferedIndexes(int selectedIndex, int bufferSize, int totalCount)
        {
            if (bufferSize < 0)
                throw new ArgumentException($"buffersize cannot be negative: {bufferSize}");

            var indexes = new List<int>();

            if (_allowLooping)
                for (var index = bufferSize; index > 0; index--)
                {
                    if (!ShouldLoop && (selectedIndex - index < 0))
                        continue;
                    indexes.Add(GetPreviousItemIndex(selectedIndex, index));
                }

            indexes.Add(selectedIndex);

            if (_allowLooping)
                for (var index = 1; index <= bufferSize; index++)
                {
                    if (!ShouldLoop && (selectedIndex + index >= totalCount))
                        continue;
                    indexes.Add(GetNextItemIndex(selectedIndex, index));
                }

            return indexes;
        }

        /// <summary>
        /// Rebuilds all views from scratch. SelectedItem must be in Items; otherwise IndexOf gives
        /// -1 and the index helpers or items[index] throw.
        /// </summary>
        public void Render()
        {
            Children.Clear();
            if ((Items == null) || (!Items.Any()) || (SelectedItem == null))
                return;

            // Keeps LayoutChildren from running on a half-built set of children; a single
            // ForceLayout follows.
            _doLayout = false;
            var items = Items.ToList();
            var currentIndex = items.IndexOf(SelectedItem);

            var indexes = GetBufferedIndexes(currentIndex, BufferSize, items.Count);
            foreach (var index in indexes)
            {
                var item = items[index];
                TView itemView = new TView
                {
                    BindingContext = item
                };
                // Swipe and drag events are wired here for rebuilt views, and in the shift methods
                // for the views those add.
                itemView.Swiped += Swiped;
                if (itemView is IScrollableCarouselView swipableView)
                    swipableView.Translated += Translated;

                Children.Add(itemView);
            }
            _doLayout = true;

            ForceLayout();
        }
        /// <summary>
        /// A new Tuple each time, so the reference check in the ItemsTranslation setter passes.
        /// </summary>
        private void Translated(object sender, ShiftCommandArgument e) => ItemsTranslation = new Tuple<decimal, uint>((decimal)e.Shift, e.Timing);

        private static void TranslationChanged(BindableObject bindable, Tuple<decimal, uint> oldValue, Tuple<decimal, uint> newValue)
        {
            var control = bindable as CarouselControl<TView, TModel>;
            // Only views that implement IScrollableCarouselView are moved this way; the others
            // keep their position.
            var swipableItems = control.Children.Where(t => t is IScrollableCarouselView).Cast<IScrollableCarouselView>().ToList();
            foreach (var v in swipableItems)
                v.DoTranslate((double)newValue.Item1, newValue.Item2);
        }

        /// <summary>
        /// For callers outside the control; externalCall true keeps ItemSwiped from being raised,
        /// so only swipes from child views raise it.
        /// </summary>
        public virtual void Shift(SwipeCommandArgument e) => ShiftInternal(e, true);

        private async void ShiftInternal(SwipeCommandArgument e, bool externalCall = false)
        {
            if (e.SwipeDirection == SwipeDirection.Left)
                await ShiftLeft(externalCall);
            else if (e.SwipeDirection == SwipeDirection.Right)
                await ShiftRight(externalCall);

            // Restarted on every call, whatever the direction and whether the shift started, so
            // the command waits for one second with no calls.
            _cts?.Cancel();
            _cts = new CancellationTokenSource(); // token cancellation is to catch the clickyclick
            await Task.Delay(1000, _cts.Token).ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
            {
                // A later shift cancelled this delay, so only the last shift in a burst runs the
                // command.
                if (t.IsCanceled)
                    // cancelled event occurred
                    return;

                // Skipped outright, not postponed, while the app reports activity or navigation.
                if (GardevexApplication.Current.ActivityInProgress || GardevexApplication.Current.NavigationInProgress) return;

                if (SelectionEasedCommand != null)
                    if (SelectionEasedCommand.CanExecute(SelectedItem))
                        SelectionEasedCommand.Execute(SelectedItem);
            }));
        }

        private void Swiped(object sender, SwipeCommandArgument e) => ShiftInternal(e);

        /// <summary>
        /// Places the current view at left, computed from ItemStartPercent, then each other view by
        /// its distance in Children from the current view. Example: width 400, view width 300 and
        /// ItemStartPercent 50 give left 50; with ItemGap 10, a view two slots before the current
        /// one goes to 50 - 2 * 310 = -570. The x argument is not added.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {

            if (!_doLayout || (SelectedItem == null) || (CurrentItem == null)) return;

            var vsize = CurrentItem.Rect();
            var left = (width - vsize.Width) * (double)ItemStartPercent / 100;

            CurrentItem.Layout(new Rectangle(left, y, vsize.Width, vsize.Height));

            var items = ItemViews.ToList();
            foreach (var view in items)
            {
                if (view == CurrentItem) continue;

                var viewIndex = items.IndexOf(view);
                var currentIndex = items.IndexOf(CurrentItem);
                var newViewXOffset = (viewIndex - currentIndex) * (vsize.Width + (double)ItemGap);

                view.Layout(new Rectangle(left + newViewXOffset, y, vsize.Width, vsize.Height));
            }
        }

        #region Shift

        /// <summary>
        /// Called in the finally of each shift's main-thread step, so the counter drops even when
        /// that step throws.
        /// </summary>
        private void FinishShift() { lock (_sync) _shiftQueue--; }
        /// <summary>
        /// Checks and counts a shift in one locked step, so two callers cannot both pass CanShift
        /// and exceed the limit.
        /// </summary>
        private bool StartShift() {
            lock (_sync) {

                if (CanShift())
                {
                    _shiftQueue++;
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// At most BufferSize shifts may be in progress, or only one when ExclusiveShifting is set;
        /// with BufferSize 0 no shift ever starts.
        /// </summary>
        private bool CanShift()
        {
            lock (_sync) {

                if (_shiftQueue > 0 && ExclusiveShifting) {
                    return false;
                }
                if (BufferSize <= _shiftQueue) return false;
                return true;
            }
        }
        /// <summary>
        /// Shifts whose animation has started and whose main-thread step has not finished.
        /// </summary>
        private int _shiftQueue = 0;

        #endregion

        /// <summary>
        /// A left swipe moves every view one slot left and selects the next model. The first
        /// CanShift call is an early exit; StartShift checks again and reserves the slot.
        /// </summary>
        private Task ShiftLeft(bool externalCall)
        {
            if (!CanShift()) return Task.FromResult(false);
            if (CurrentItem == null) return Task.FromResult(false);
            // Reference comparison: without looping, the last model cannot move further.
            if (!IsLooping && (SelectedItem == Items.LastOrDefault())) return Task.FromResult(false);

            // The continuation works on this snapshot, so its indexes match the list the shift
            // started from.
            var itemsSnapshot = Items.ToList();

            var size = CurrentItem.Rect();
            var shift = -1 * (size.Width + (double)ItemGap);

            _doLayout = false; // disable layout on current item
            if (!StartShift()) return Task.FromResult(false);
            if (!externalCall)
                ItemSwiped?.Invoke(this, new SwipeCommandArgument { SwipeDirection = SwipeDirection.Left, DataContext = SelectedItem });
            // Only the current view's animation is awaited; the others run beside it.
            foreach (var view in ItemViews)
                if (view == CurrentItem) continue;
                else LayoutView(view, shift);
            // shift make animation of current item
            return LayoutView(CurrentItem, shift).ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
            {

                try
                {
                    var oldIndex = itemsSnapshot.IndexOf(SelectedItem);
                    _isInternalUpdate = true;
                    if (IsLooping || (oldIndex < itemsSnapshot.Count - 1))
                        SelectedItem = itemsSnapshot[GetNextItemIndex(oldIndex)];
                    _isInternalUpdate = false;

                    // Appends the model after the last view, so the window keeps its depth on the
                    // leading side.
                    var lastCached = CachedItems.Last();
                    var lastCachedIndex = itemsSnapshot.IndexOf(lastCached);
                    if (IsLooping || (lastCachedIndex < itemsSnapshot.Count - 1))
                    {
                        var newView = new TView
                        {
                            BindingContext = itemsSnapshot[GetNextItemIndex(lastCachedIndex)]
                        };
                        newView.Swiped += Swiped;
                        if (newView is IScrollableCarouselView swipableView)
                            swipableView.Translated += Translated;

                        Children.Add(newView);
                    }

                    // Drops the leftmost view when looping, or when more than BufferSize views now
                    // precede the current one. Example with BufferSize 2 and no looping: views a b
                    // c d e with c current; after the shift d is current and f is appended. d is
                    // at index 3 > 2, so a is removed, leaving b c d e f.
                    if (IsLooping || (((SelectedItem != Items.LastOrDefault()) && (BufferSize < Children.IndexOf(CurrentItem)))))
                    {
                        var firstView = ItemViews.First();
                        Children.Remove(firstView);
                        firstView.Dispose();
                    }

                    _doLayout = true; // enable layout
                    ForceLayout();
                }
                finally { FinishShift(); }
            }));
        }

        /// <summary>
        /// Mirror of ShiftLeft: views move one slot right, the previous model is selected, a view
        /// is inserted at the front and the last view may be dropped.
        /// </summary>
        private Task ShiftRight(bool externalCall)
        {
            if (!CanShift()) return Task.FromResult(false);
            if (CurrentItem == null) return Task.FromResult(false);
            if (!IsLooping && (SelectedItem == Items.FirstOrDefault())) return Task.FromResult(false);

            var itemsSnapshot = Items.ToList();

            var size = CurrentItem.Rect();
            var shift = size.Width + (double)ItemGap;

            _doLayout = false; // disable layout on current item
            if (!StartShift()) return Task.FromResult(false);
            if (!externalCall)
                ItemSwiped?.Invoke(this, new SwipeCommandArgument { SwipeDirection = SwipeDirection.Right, DataContext = SelectedItem });

            foreach (var view in ItemViews)
                if (view == CurrentItem) continue;
                else LayoutView(view, shift);
            // shift make animation of current item
            return LayoutView(CurrentItem, shift).ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    var oldIndex = itemsSnapshot.IndexOf(SelectedItem);
                    _isInternalUpdate = true;
                    if (IsLooping || (0 < oldIndex))
                        SelectedItem = itemsSnapshot[GetPreviousItemIndex(oldIndex)];
                    _isInternalUpdate = false;

                    var firstCached = CachedItems.First();
                    var firstCachedIndex = itemsSnapshot.IndexOf(firstCached);
                    if (IsLooping || (0 < firstCachedIndex))
                    {
                        var newView = new TView
                        {
                            BindingContext = itemsSnapshot[GetPreviousItemIndex(firstCachedIndex)]
                        };
                        newView.Swiped += Swiped;
                        if (newView is IScrollableCarouselView swipableView)
                            swipableView.Translated += Translated;

                        Children.Insert(0, newView);
                    }


                    // Example with BufferSize 2 and no looping: views a b c d e with c current;
                    // after the shift b is current and z is inserted, giving z a b c d e. 2 + 2 <
                    // 6, so e is removed.
                    if (IsLooping || ((SelectedItem != Items.FirstOrDefault()) && ((Children.IndexOf(CurrentItem) + BufferSize) < ItemViews.Count())))
                    {
                        var lastView = ItemViews.Last();
                        Children.Remove(lastView);
                        lastView.Dispose();
                    }                   

                    _doLayout = true; // enable layout
                    ForceLayout();
                }
                finally{ FinishShift(); }
            }));
        }

        /// <summary>
        /// Animates the view to the same size moved by shift along x; the task completes when the
        /// animation ends.
        /// </summary>
        private Task LayoutView(View view, double shift)
        {
            var vsize = view.Rect();
            return view != null ? view.LayoutTo(new Rectangle(view.X + shift, view.Y, vsize.Width, vsize.Height)) : Task.FromResult(true);
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Changing Items rebuilds the window through ItemsChanged.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create<CarouselControl<TView, TModel>, IEnumerable<TModel>>(
            control => control.Items,
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: ItemsChanged);

        /// <summary>
        /// Two-way, so selections made by shifts flow back to the binding source.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create<CarouselControl<TView, TModel>, TModel>(
            control => control.SelectedItem,
            defaultValue: default(TModel),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: SelectionChanged);

        public static readonly BindableProperty SelectionEasedCommandProperty = BindableProperty.Create<CarouselControl<TView, TModel>, ICommand>(
            control => control.SelectionEasedCommand,
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Number of views kept on each side of the selection; the default of 2 gives up to five
        /// views.
        /// </summary>
        public static readonly BindableProperty BufferSizeProperty = BindableProperty.Create<CarouselControl<TView, TModel>, int>(
            control => control.BufferSize,
            defaultValue: 2,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ItemStartPercentProperty = BindableProperty.Create<CarouselControl<TView, TModel>, decimal>(
            control => control.ItemStartPercent,
            defaultValue: 0.0M,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ShouldLoopProperty = BindableProperty.Create<CarouselControl<TView, TModel>, bool>(
            control => control.ShouldLoop,
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ItemsTranslationProperty = BindableProperty.Create<CarouselControl<TView, TModel>, Tuple<decimal, uint>>(
            control => control.ItemsTranslation,
            defaultValue: new Tuple<decimal, uint>(0M, 0u),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: TranslationChanged);

        #endregion
        private bool exclusiveShifting = false;
        private decimal itemGap;

        /// <summary>
        /// Raised only for swipes from child views, with the direction and the model that was
        /// selected before the shift.
        /// </summary>
        public EventHandler<SwipeCommandArgument> ItemSwiped;
    }
}
