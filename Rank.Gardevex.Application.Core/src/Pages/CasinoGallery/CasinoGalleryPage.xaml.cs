/*
 * Code-behind for the casino gallery page. The navigation parameter comes in through the
 * constructor, and Unity can inject a platform-specific provider. Supported orientations come from
 * the view model. Each time the page gets a new size, it places its elements in code and then has
 * the root and panoramic containers lay out their children.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels.CasinoGallery;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rank.Gardevex.Application.Core.Pages.CasinoGallery
{
    [ViewModelType( typeof ( CasinoGalleryViewModel ) )]
    public partial class CasinoGalleryPage : PageBase
    {
        public CasinoGalleryPage ( CasinoGalleryPageParameter navigationParameter )
        {
            // Assigned before InitializeComponent, so the parameter is already set while the XAML
            // loads.
            NavigationParameter = navigationParameter;
            InitializeComponent();
        }

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private IPlatformSpecificProvider _PlatformSpecificProvider;

        /// <summary>
        /// Unity's Dependency attribute marks this as a property the container fills after
        /// construction.
        /// </summary>
        [Dependency]
        public IPlatformSpecificProvider PlatformSpecificProvider
        {
            get { return _PlatformSpecificProvider; }
            set
            {
                // Setting the same instance again changes nothing and sends no notification.
                if ( _PlatformSpecificProvider == value ) return;
                _PlatformSpecificProvider = value;
                OnPropertyChanged( "PlatformSpecificProvider" );
            }
        }

        public override IEnumerable<Orientation> SupportedOrientations
        {
            // Assumes ViewModel is a CasinoGalleryViewModel; the cast throws for any other type.
            get { return ( ( CasinoGalleryViewModel )ViewModel ).SupportedOrientations; }
        }

        protected override void OnSizeAllocated ( double width, double height )
        {
            base.OnSizeAllocated( width, height );
            // Runs on every size change, so the layout is rebuilt after a rotation or resize.
            UpdateLayout();
        }

        private void UpdateLayout ()
        {
            DoLayout();

            // The containers lay out only after DoLayout has set the sizes and positions they use.
            RootLayout.DoLayout();

            ViewPanoramicLayout.DoLayout();
        }

        private void DoLayout ()
        {
            L.Left( L.Top( L.Fill( RootLayout ) ) );
            L.Left( L.Top( L.Fill( GalleryView ) ) );

            // Device.OnPlatform takes its values in iOS, Android, Windows Phone order, so the
            // close icon sits 25 from the top on iOS, 10 on Android and 0 on Windows Phone.
            L.Right( L.Top( L.Size( CloseIcon, L.IconSize ), Device.OnPlatform( 25, 10, 0 ) ), 15 );

            L.Right( L.Bottom( L.Size( ViewPanoramicLayout, 110, 80 ), 50 ), 5 );
            L.Size( ViewPanoramicText, 80, 80 );
            L.After( L.CenterY( L.Size( ViewPanoramicIcon, L.IconSize ), ViewPanoramicText ), ViewPanoramicText );

            L.Left( L.Bottom( L.Height( L.FillX( SecondaryName, null, ViewPanoramicLayout ), 40 ), 40 ), 15 );

            // Places the share icon directly above the secondary name, so it moves when the name
            // does.
            L.Left( L.Above( L.Size( ShareIcon, 50, 50 ), SecondaryName ), 15 );
        }
    }
}
