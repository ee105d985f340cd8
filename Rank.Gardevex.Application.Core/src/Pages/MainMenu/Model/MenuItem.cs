/*
 * Holds the data for one main-menu entry: its title, image, command and StyleId. It is built by
 * the main menu view model and bound by the page. Every setter stores the new value and raises a
 * change notification only when the value differs.
 */
using System.Windows.Input;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.MainMenu.Model
{
    public class MenuItem : PropertyChangedBase
    {
        private string title;
        private FileImageSource imageSource;
        private ICommand command;
        private string styleId;

        public string Title
        {
            get { return title; }
            set
            {
                // Titles are compared by text and accept null, so assigning the same text again
                // raises nothing.
                if (string.Equals(title, value))
                    return;

                title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }
        public FileImageSource ImageSource
        {
            get { return imageSource; }
            set
            {
                // Image sources are compared with ==, so only a different reference raises a
                // notification.
                if (imageSource == value)
                {
                    return;
                }
                imageSource = value;
                RaisePropertyChanged(nameof(ImageSource));
            }
        }
        public ICommand Command
        {
            get { return command; }
            set
            {
                // Commands are compared with ==, so assigning the same command object again is
                // ignored.
                if (command == value)
                {
                    return;
                }
                command = value;
                RaisePropertyChanged(nameof(Command));
            }
        }

        public string StyleId
        {
            get
            {
                return styleId;
            }
            set
            {
                // StyleId is compared by text like Title; a change raises a notification only for
                // a different value.
                if (string.Equals(styleId, value))
                    return;

                styleId = value;
                RaisePropertyChanged(nameof (StyleId));
            }
        }
    }
}
