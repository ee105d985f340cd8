using System.Collections.Generic;
using System.Windows.Input;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls
{
    /// <summary>
    /// Specialised map control for finding casinos.
    /// </summary>
    public class SearchMap : Map
    {
        public static readonly BindableProperty MapInfoWindowCommandProperty =
            BindableProperty.Create<SearchMap, ICommand>(
                control => control.MapInfoWindowCommand,
                defaultValue: null);

        public static readonly BindableProperty CasinosProperty =
            BindableProperty.Create<SearchMap, IEnumerable<Casino>>(
                control => control.Casinos,
                defaultValue: null);

        /// <summary>
        /// TwoWay, so a casino marked on the map is written back to the bound source.
        /// </summary>
        public static readonly BindableProperty MarkedCasinoProperty =
            BindableProperty.Create<SearchMap, Casino>(
                control => control.MarkedCasino,
                defaultBindingMode: BindingMode.TwoWay,
                defaultValue: null);

        /// <summary>
        /// TwoWay, so the reset to null is pushed back to the bound source. That source holds a
        /// zoom request only until the map has taken it.
        /// </summary>
        public static readonly BindableProperty ZoomRectangleProperty =
            BindableProperty.Create<SearchMap, Rectangle?>(
                control => control.ZoomRectangle,
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: ZoomRectangleChanged);

        /// <summary>
        /// Position is a struct, so the default is a zeroed position and never null.
        /// </summary>
        public static readonly BindableProperty UserLocationProperty =
            BindableProperty.Create<SearchMap, Position>(control => control.UserLocation, default(Position));

        public static readonly BindableProperty MapCompletedCommandProperty =
            BindableProperty.Create<SearchMap, ICommand>(
                control => control.MapCompletedCommand,
                defaultValue: null);

        public static readonly BindableProperty CasinoSelectedCommandProperty =
            BindableProperty.Create<SearchMap, ICommand>(
                control => control.CasinoSelectedCommand,
                defaultValue: null);

        /// <summary>
        /// Holds the last rectangle passed through ZoomRectangle. It is cleared again when
        /// ZoomRectangle resets to null.
        /// </summary>
        private Rectangle? lastZoomRectangle;

        /// <summary>
        /// Initialises a new instance of the <see cref="SearchMap"/> class.
        /// </summary>
        public SearchMap()
        {
            // The user's position is not drawn by the base map. It comes through UserLocation
            // instead.
            IsShowingUser = false;
        }

        /// <summary>
        /// Useful for changing ZoomRectangle
        /// </summary>
        /// <see cref="ZoomRectangle"/>
        public Rectangle? LastZoomRectangle
        {
            get { return lastZoomRectangle; }

            private set
            {
                // Raises no PropertyChanged when the value is unchanged, so listeners are not told
                // twice about the same rectangle.
                if (lastZoomRectangle == value) return;

                lastZoomRectangle = value;
                OnPropertyChanged("LastZoomRectangle");
            }
        }

        private static void ZoomRectangleChanged(
            BindableObject bindable, 
            Rectangle? oldValue, 
            Rectangle? newValue)
        {
            var mapControl = (SearchMap)bindable;

            // The value is copied to LastZoomRectangle first, because the next step resets
            // ZoomRectangle to null and the requested rectangle would otherwise be lost.
            mapControl.LastZoomRectangle = newValue;

            // we buy this notification through the ZoomRectangleChanged event,
            // so clear zoom rectangle, so we can set it again.
            mapControl.ZoomRectangle = null;
        }

        /// <summary>
        /// If a casino is selected on the map, fire CasinoSelectedCommand (if one is bound)
        /// </summary>
        public void CasinoSelected()
        {
            // MarkedCasino may be null. It is passed as given to both CanExecute and Execute, and
            // nothing runs when no command is bound.
            if (CasinoSelectedCommand != null && CasinoSelectedCommand.CanExecute(MarkedCasino))
                CasinoSelectedCommand.Execute(MarkedCasino);
        }

        /// <summary>
        /// Gets or sets the command to be fired when the user clicks an infowindow.
        /// </summary>
        public ICommand MapInfoWindowCommand
        {
            get { return (ICommand)GetValue(MapInfoWindowCommandProperty); }

            set
            {
                // The setters skip SetValue and the notification when the value is the same
                // instance. SetValue still raises its own notification, so listeners see a second
                // PropertyChanged.
                if (MapInfoWindowCommand == value) return;

                SetValue(MapInfoWindowCommandProperty, value);
                OnPropertyChanged("MapInfoWindowCommand");
            }
        }

        public ICommand MapCompletedCommand
        {
            get { return (ICommand)GetValue(MapCompletedCommandProperty); }

            set
            {
                if (MapCompletedCommand == value) return;

                SetValue(MapCompletedCommandProperty, value);
                OnPropertyChanged("MapCompletedCommand");
            }
        }

        /// <summary>
        /// Gets or sets the list of casinos to show on the map.
        /// </summary>
        public IEnumerable<Casino> Casinos
        {
            get { return (IEnumerable<Casino>)GetValue(CasinosProperty); }

            set
            {
                if (Casinos == value) return;

                SetValue(CasinosProperty, value);
                OnPropertyChanged("Casinos");
            }
        }

        /// <summary>
        /// Gets or sets the select casino.
        /// </summary>
        public Casino MarkedCasino
        {
            get { return (Casino)GetValue(MarkedCasinoProperty); }

            set
            {
                if (MarkedCasino == value) return;

                SetValue(MarkedCasinoProperty, value);
                OnPropertyChanged("MarkedCasino");
            }
        }

        /// <summary>
        /// Get or sets the new zoom range for the map.
        /// </summary>
        public Rectangle? ZoomRectangle
        {
            get { return (Rectangle?)GetValue(ZoomRectangleProperty); }

            set
            {
                if (ZoomRectangle == value) return;

                SetValue(ZoomRectangleProperty, value);
                OnPropertyChanged("ZoomRectangle");
            }
        }

        /// <summary>
        /// Gets or sets the position of the user location.
        /// </summary>
        public Position UserLocation
        {
            get { return (Position)GetValue(UserLocationProperty); }

            set
            {
                if (UserLocation == value) return;

                SetValue(UserLocationProperty, value);
                OnPropertyChanged("UserLocation");
            }
        }

        /// <summary>
        /// Gets or sets command to be fired when user selects a casino on the map.
        /// </summary>
        public ICommand CasinoSelectedCommand
        {
            get { return (ICommand)GetValue(CasinoSelectedCommandProperty); }

            set
            {
                if (CasinoSelectedCommand == value) return;

                SetValue(CasinoSelectedCommandProperty, value);
                OnPropertyChanged("CasinoSelectedCommand");
            }
        }
    }
}
