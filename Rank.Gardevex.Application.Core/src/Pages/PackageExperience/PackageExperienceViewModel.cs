/*
 * Backs the experience packages page. Initialize copies the info content and club title from the
 * navigation parameter, sets a fixed title and a left-arrow close icon, and builds a close command
 * that closes through NavigationManager. Each setter returns early on an unchanged value, so
 * change notifications fire only on real changes. String properties compare ignoring case, and
 * InfoContent compares by reference.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Unity;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.API.Client;
using Rank.API.Contracts;
using System.Collections.Generic;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience
{
   public class PackageExperienceViewModel : ViewModelBase<PackageExperienceParameter>
   {
      public PackageExperienceViewModel()
      {
      }

      private string _title;
      public string Title
      {
         get { return _title; }
         set
         {
            if (String.Equals(_title, value, StringComparison.OrdinalIgnoreCase))
               return;

            _title = value;
            RaisePropertyChanged("Title");
         }
      }

      private string _casinoName;
      public string CasinoName
      {
         get { return _casinoName; }
         set
         {
            if (String.Equals(_casinoName, value, StringComparison.OrdinalIgnoreCase))
               return;

            _casinoName = value;
            RaisePropertyChanged("CasinoName");
         }
      }

      /// <summary>
      /// Fixed report name handed to the base view model.
      /// </summary>
      protected override string ReadyAnalyticsReport
      {
          get { return "CasinoExperiencePackages"; }
      }

      private IEnumerable<StackItem> _infoContent;
      public IEnumerable<StackItem> InfoContent
      {
         get { return _infoContent; }
         set
         {
            // Reference comparison: assigning a different collection with the same items still
            // raises InfoContent.
            if (_infoContent == value)
               return;

            _infoContent = value;
            RaisePropertyChanged("InfoContent");
         }
      }

      private ICommand _closeCommand;
      public ICommand CloseCommand
      {
         get { return _closeCommand; }
         set
         {
            if (_closeCommand == value)
               return;

            _closeCommand = value;
            RaisePropertyChanged("CloseCommand");
         }
      }

      private string _closeIcon;
      public string CloseIcon
      {
         get { return _closeIcon; }
         set
         {
            if (String.Equals(_closeIcon, value, StringComparison.OrdinalIgnoreCase))
               return;

            _closeIcon = value;
            RaisePropertyChanged("CloseIcon");
         }
      }

      public override async Task Initialize(object navigationParameter)
      {
         // The base call runs first, then NavigationParameter is dereferenced without a null
         // check, so a missing parameter throws here.
         await base.Initialize(navigationParameter);
         InfoContent = NavigationParameter.InfoContent;
         CloseIcon = FontIcon.LeftArrow;
         CasinoName = NavigationParameter.ClubTitle;
         Title = "Experience Packages";
         // The lambda reads NavigationManager when the command runs, not when the command is
         // built.
         CloseCommand = Do(() => NavigationManager.Close(), true);
      }
   }
}
