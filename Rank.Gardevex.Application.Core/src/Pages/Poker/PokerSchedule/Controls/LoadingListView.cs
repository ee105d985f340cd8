/*
 * Extends ListViewControl with incremental loading: when the last item of an IList items source
 * appears, the bindable LoadMoreCommand runs if it is set and can execute. The constructor
 * subscribes the handler, so callers only need to bind the command.
 */
using System.Windows.Input;

using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Controls;
namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls
{
    public class LoadingListView : ListViewControl
    {
        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create<LoadingListView, ICommand>(bp => bp.LoadMoreCommand, default(ICommand));

        public LoadingListView ()
        {
            ItemAppearing += LoadingListView_ItemAppearing;
        }

        public ICommand LoadMoreCommand {
            get {
                return (ICommand)GetValue(LoadMoreCommandProperty);
            }
            set {
                // Assigning the same command again returns early, so no duplicate property-changed
                // notification is raised.
                if(LoadMoreCommand == value)
                {
                    return;
                }

                SetValue(LoadMoreCommandProperty, value);
                OnPropertyChanged("LoadMoreCommand");
            }
        }

        void LoadingListView_ItemAppearing (object sender, ItemVisibilityEventArgs e)
        {
            // Items sources that are not an IList never trigger loading.
            var items = ItemsSource as System.Collections.IList;
            if(items != null)
            {
                // Compares by reference against the last element; with 20 items, only items[19]
                // appearing fires the command.
                if(e.Item == items[items.Count - 1])
                {
                    if(LoadMoreCommand != null && LoadMoreCommand.CanExecute (null))
                    {
                        LoadMoreCommand.Execute (null);
                    }
                }
            }


        }
    }
}
