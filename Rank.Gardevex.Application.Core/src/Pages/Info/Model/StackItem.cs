/*
 * Holds a titled info entry whose body is a prebuilt StackLayout, plus an integer height. Both
 * setters return early on an equal value, so a change notification named after the property is
 * raised only when the value actually changes.
 */
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Info.Model
{
    public class StackItem : GeneralItem
    {
        private StackLayout _content;

        public StackItem()
        {
        }

        public StackLayout Content
        {
            get { return _content; }
            set
            {
                // This is a reference comparison, so assigning the same layout instance again
                // raises no notification.
                if (_content == value)
                {
                    return;
                }

                _content = value;
                RaisePropertyChanged("Content");
            }
        }

        private int height;
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                if(height == value)
                {
                    return;
                }
                height = value;
                RaisePropertyChanged("Height");
            }
        }

    }
}
