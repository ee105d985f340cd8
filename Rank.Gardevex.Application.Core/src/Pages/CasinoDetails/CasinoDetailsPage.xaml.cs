/*
 * Keeps the given casino details parameter as NavigationParameter for CasinoDetailsViewModel, then
 * builds the XAML layout.
 */
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.CasinoDetails
{
    [ViewModelType(typeof(CasinoDetailsViewModel))]
    public partial class CasinoDetailsPage : PageBase
    {
        public CasinoDetailsPage(CasinoDetailsPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
            InitializeComponent();
        }
    }
}
