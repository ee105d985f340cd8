using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Unity;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Extensions;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.WhatsOn.Controls;
using Rank.Gardevex.Application.Core.Pages.WhatsOn.Model;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.WhatsOn
{
    public class WhatsOnViewModel
         : ViewModelBase<WhatsOnParameter>
    {
        IEvents EventService { get { return GardevexApplication.Current.Container.Resolve<IEvents>(); } }

        protected override string ReadyAnalyticsReport => "CasinosWhatsOnEvents";

        public WhatsOnViewModel ()
        {
        }

        public ListViewTappedCommand EventTappedCommand
        {
            get { return this.eventTappedCommand; }
            set
            {
                if (this.eventTappedCommand == value)
                    return;
                this.eventTappedCommand = value;
                this.RaisePropertyChanged(() => this.EventTappedCommand);
            }
        }

        public string Title
        {
            get { return this.title; }
            set
            {
                if (this.title == value)
                    return;
                this.title = value;
                this.RaisePropertyChanged(() => this.Title);
            }
        }

        public ICommand CloseCommand
        {
            get { return this.closeCommand; }
            set
            {
                if (this.closeCommand == value)
                    return;
                this.closeCommand = value;
                this.RaisePropertyChanged(() => this.CloseCommand);
            }
        }

        public string CloseIcon
        {
            get { return this.closeIcon; }
            set
            {
                if (this.closeIcon == value) return;
                this.closeIcon = value;
                this.RaisePropertyChanged(() => this.CloseIcon);
            }
        }

        /// <summary>
        /// Loads the chosen category's events and hands them to the casinos in the navigation
        /// parameter.
        /// </summary>
        public override async Task Initialize(object navigationParameter)
        {
            await base.Initialize(navigationParameter);

            this.CloseIcon = FontIcon.LeftArrow;
            // The tap command reads the casino dictionary lazily, so it sees the events added
            // below.
            this.EventTappedCommand = new ListViewTappedCommand(() => this.NavigationParameter.Casinos);

            // A null result leaves the casinos' event lists unchanged.
            var events = await this.Do(async () => await this.EventService.WhatsOnByCategory(this.NavigationParameter.EventCategory.EventCategoryNumber), true);
            if (events != null)
            {
                // The whole result goes to every casino, with no filter on casino number, and it
                // is appended, so loading again adds duplicates.
                foreach (var casino in this.NavigationParameter.Casinos.Values)
                    casino.Events.AddRange(events);
            }

            // EventCategory and its Title must be non-null, otherwise this throws.
            this.Title = "WHAT'S ON IN " + this.NavigationParameter.EventCategory.Title.ToUpper() + " CATEGORY";

            this.CloseCommand = this.Do(async () => await this.NavigationManager.Close(), true, false);
        }

        private ListViewTappedCommand eventTappedCommand;
        private string title;
        private ICommand closeCommand;
        private string closeIcon;
    }
}
