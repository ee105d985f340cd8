/*
 * Shows one rich message as a list row. The row has an avatar image, or a placeholder glyph when
 * there is no avatar asset, followed by the bound description and an arrow. The layout is built
 * once, on the first non-null binding context; later context changes are ignored while a view
 * exists. Tapping the row opens the message body as HTML in WebPromotionPage, titled with the
 * sender's name, and starts marking the message as read. The Delete context action publishes the
 * message through MessagingCenter under "DeletePromotion", and whoever subscribes to that key
 * carries out the removal.
 */
using System;
using Donky.Core;
using Donky.Messaging.Common;
using Donky.Messaging.Rich;
using Donky.Messaging.Rich.Logic;
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Donky.Core.Framework.Extensions;
using Donky.Core.Assets;
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Controls;
using ImageCircle.Forms.Plugin.Abstractions;
using Rank.Gardevex.Application.Core.Services;

namespace Rank.Gardevex.Application.Core.WebPromotion.Controls
{
    public class PromotionViewCell : ViewCell
    {
        public PromotionViewCell()
        {
            // Subscribed once per cell instance, in the constructor.
            Tapped += PromotionViewCell_Tapped;
        }

        void PromotionViewCell_Tapped(object sender, EventArgs e)
        {
            var cell = (PromotionViewCell)sender;

            // The cast assumes the row is bound to a RichMessage.
            var message = (RichMessage)cell.BindingContext;

            // Navigation and the creation of the web view source are moved onto the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                var source = new HtmlWebViewSource
                {
                    Html = message.Body
                };
                // The HTML source wraps the raw message body, and the sender's display name
                // becomes the page title.
                NavigationManager.Current.Show<WebPromotionPage>(new WebPromotionPageParameter() { Html = source, TitleText = message.SenderDisplayName });
                // Handed to ExecuteInBackground instead of being awaited, so the tap handler does
                // not wait for the read receipt.
                DonkyCore.Instance.GetService<IRichMessagingManager>().MarkMessageAsReadAsync(message.MessageId).ExecuteInBackground();
            });
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var message = (RichMessage)BindingContext;

            // A cleared or unbound context leaves the cell untouched.
            if (message == null)
            {
                return;
            }

            if (View != null)
            {
                //We already have the view, so the binding must have been an update. We currently don't do this.
                return;
            }

            // SetupLayout assigns View at its end, so any later context change returns at the View
            // check above. Without that, the context actions would be added again on every
            // rebinding.
            SetupLayout(message);
            SetupContextActions();
        }

        /// <summary>
        /// Returns an empty string when the message has no avatar asset id, and an asset URI
        /// otherwise. SetupLayout relies on that emptiness to choose the placeholder.
        /// </summary>
        private string GetAssetUrl(RichMessage message)
        {
            var assetUri = string.Empty;

            if (!string.IsNullOrEmpty(message.AvatarAssetId))
            {
                var assetHelper = DonkyCore.Instance.GetService<IAssetHelper>();
                assetUri = assetHelper.CreateUriForAsset(message.AvatarAssetId);
            }

            return assetUri;
        }

        private void SetupLayout(RichMessage message)
        {
            var assetUrl = GetAssetUrl(message);

            // Both the image and the placeholder are always built; only one of them is added to
            // the grid.
            var avatarImage = new CircleImage()
            {
                BorderColor = Color.White,
                BorderThickness = 3,
                HeightRequest = 50,
                WidthRequest = 50,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = assetUrl
            };
            var avatarImagePlaceholder = new CustomFontLabel
            {
                ClassId = "iconFontFamily, watermarkTextColor",
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center,
                Text = Themes.FontIcon.Watermark,
                WidthRequest = 50,
                HeightRequest = 50,
                FontSize = 50,
                BindingContext = this,
                TextColor = Color.White
            };
            var descriptionLabel = new CustomFontLabel()
            {
                XAlign = TextAlignment.Start,
                YAlign = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ClassId = "largeFont",
                TextColor = Color.White

            };

            // The binding has no source of its own, so it resolves "Description" against the
            // binding context that the cell's view inherits from the cell, which is the message.
            descriptionLabel.SetBinding(Label.TextProperty, "Description");

            var rightArrow = new CustomFontLabel
            {
                TextColor = Color.White,
                Text = ">",
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.End,
                XAlign = TextAlignment.End,
                YAlign = TextAlignment.Center
            };

            // One auto-height row with two auto-width columns: column 0 holds the avatar or
            // placeholder, and column 1 holds the text and the arrow.
            var outerGrid = new Grid
            {
                Padding = 10,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Auto },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                }
            };

            // For example, a null AvatarAssetId gives assetUrl "", so the watermark glyph goes
            // into column 0 instead of the image.
            if (!string.IsNullOrEmpty(assetUrl))
            {
                outerGrid.Children.Add(avatarImage, 0, 0);
            }
            else
            {
                outerGrid.Children.Add(avatarImagePlaceholder, 0, 0);
            }

            var innerStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children =
                    {
                        descriptionLabel
                    },
                Orientation = StackOrientation.Vertical
            };

            // The description stack expands horizontally, which pushes the end-aligned arrow to
            // the right edge.
            var master = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                    {
                        innerStackLayout,
                        rightArrow
                    }
            };
            outerGrid.Children.Add(master, 1, 0);

            outerGrid.BackgroundColor = Theme.Current.PageBackgroundColor;
            // Assigning View here marks the cell as built for the check in
            // OnBindingContextChanged.
            View = outerGrid;
        }

        /// <summary>
        /// A static handler, so all cells share one delegate instance. It reads the message from
        /// the menu item's binding context, which comes from the cell.
        /// </summary>
        static EventHandler DeleteMessageOnTapped = async delegate (object sender, EventArgs e)
        {
            var menuItem = (MenuItem)sender;
            var richMessage = (RichMessage)menuItem.BindingContext;

            // A menu item with no bound message sends nothing.
            if (richMessage == null)
            {
                return;
            }

            // The message object is the payload and "DeletePromotion" is the key that subscribers
            // listen for.
            MessagingCenter.Send<RichMessage>(richMessage, "DeletePromotion");
        };

        private void SetupContextActions()
        {
            var deleteMenu = new MenuItem
            {
                Text = "Delete",
                IsDestructive = true
            };

            // The "." path binds the command parameter to the whole binding context, that is, the
            // message itself.
            deleteMenu.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));

            deleteMenu.Clicked += DeleteMessageOnTapped;
            // Because of the View guard, this runs once per cell, so each cell gets a single
            // Delete item.
            ContextActions.Add(deleteMenu);
        }
    }
}
