using Unity;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.PubSub;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Models
{
    /// <summary>
    /// The Gallery Picture Information.
    /// </summary>
    public class GalleryPictureInfo
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Rank.Gardevex.Application.Core.Models.GalleryPictureInfo"/> class.
        /// </summary>
        public GalleryPictureInfo()
        {
            // Resolves the pub/sub instance from the application container, which must be built
            // before any picture is created.
            IPubSub pubSub = GardevexApplication.Current.Container.Resolve<IPubSub>();
            ViewGalleryCommand = new Command(() =>
            {
                // The message carries no picture data, so subscribers must work out which picture
                // was chosen by some other means.
                pubSub.Publish(new ViewGalleryImageMessage());
            });
        }


        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the view gallery command.
        /// </summary>
        /// <value>The view gallery command.</value>
        public Command ViewGalleryCommand { get; set; }

    }
}
