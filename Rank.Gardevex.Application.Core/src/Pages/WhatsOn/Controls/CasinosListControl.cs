/*
 * Builds a scrolling two-level list entirely from bindings. The outer StackLayout gets one child
 * per element of Casinos through BindableLayout. Each casino's view nests a second bindable
 * StackLayout over that casino's Events. The static factories CreateCasino and CreateEvent build
 * the item views, and every path below resolves against the item that BindableLayout sets as
 * BindingContext.
 */
namespace Rank.Gardevex.Application.Core.Pages.WhatsOn.Controls
{
    using Xamarin.Forms;

    using Rank.Gardevex.Application.Core.Controls;
    using Model;

    /// <summary>
    /// The casinos bound to Casinos on the inherited BindingContext, each with its events; tapping
    /// a casino opens or closes its events, tapping an event runs its SelectCommand.
    /// </summary>
    public class CasinosListControl : ScrollView
    {
        public CasinosListControl()
        {
            var casinos = new StackLayout();
            // OneWay means the list follows Casinos and never writes back. Assigning a new
            // collection rebuilds every child.
            casinos.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Casinos", BindingMode.OneWay));
            // A DataTemplate built from a factory calls it once per item, so no view is shared
            // between casinos.
            BindableLayout.SetItemTemplate(casinos, new DataTemplate(CreateCasino));
            Content = casinos;
        }

        private static View CreateCasino()
        {
            var name = new TappableCustomFontLabel
            {
                ClassId = "whiteTextColor, largeFont, futuraBold",
                Command = new Command<Casino>(casino => casino.IsOpen = !casino.IsOpen)
            };
            name.SetBinding(Label.TextProperty, "Name");

            var distance = new CustomFontLabel { ClassId = "lightGrayedTextColor, mediumFont" };
            distance.SetBinding(Label.TextProperty, "LimitedDistance");

            var events = new StackLayout();
            // A closed casino's event views are still created, only hidden, because BindableLayout
            // builds a child for every event.
            events.SetBinding(IsVisibleProperty, "IsOpen");
            events.SetBinding(BindableLayout.ItemsSourceProperty, "Events");
            BindableLayout.SetItemTemplate(events, new DataTemplate(CreateEvent));

            return new StackLayout { Padding = new Thickness(10, 5), Children = { name, distance, events } };
        }

        private static View CreateEvent()
        {
            var title = new TappableCustomFontLabel { ClassId = "whiteTextColor, mediumFont, futuraMedium" };
            title.SetBinding(Label.TextProperty, "Title");
            // Each event supplies its own command, so selection behaviour stays in the event
            // model.
            title.SetBinding(TappableCustomFontLabel.CommandProperty, "SelectCommand");

            var when = new CustomFontLabel { ClassId = "lightGrayedTextColor, mediumFont" };
            when.SetBinding(Label.TextProperty, "WhenInformation");

            return new StackLayout { Padding = new Thickness(10, 0), Children = { title, when } };
        }
    }
}
