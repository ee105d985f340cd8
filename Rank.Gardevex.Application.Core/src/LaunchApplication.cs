/*
 * Shows the startup page, starts Donky and wires the promotion service's rich and push
 * notifications. It then checks for a newer app version, both at launch and on every resume. When
 * the current platform's entry in the response is set, it shows an "Update Required" box and opens
 * the entry's update URL if the user accepts. Failures are wrapped and reported to Insights.
 */
using System;
using Donky.Core.Xamarin.Forms;
using Donky.Messaging.Rich;
using Donky.Messaging.Rich.Logic;
using Unity;
using Rank.API.Extended.Contracts;
using Rank.API.Extended.Contracts.Updates;
using Rank.Gardevex.Application.Core.Services;
using Xamarin;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core
{
	public class LaunchApplication : DonkyApplication
	{
		public LaunchApplication()
		{
			// The page is assigned before the try block, so the app still has a page if the setup
			// there throws.
			MainPage = (Page)GardevexApplication.Current.StartupPage;
			try
			{
				// Donky's modules start with the app, before the promotions subscribe to them.
				AppBootstrap.Initialise();
				var service = GardevexApplication.Current.Container.Resolve<IPromotionService>();
				service.SetupRichMediaNotifications();
				service.SetupSimplePushNotifications();
				// lets make sure we have the latest app available
				CheckForUpdate(ApplicationSettings.Version);
			}
			catch (Exception ex)
			{
				var newEx = new Exception("Unable to check for update - network/time-out", ex);
				Insights.Report(newEx);
			}

		}

		protected override void OnResume()
		{
			base.OnResume();
			CheckForUpdate(ApplicationSettings.Version);
		}

		/// <summary>
		/// As an async void method it cannot be awaited by its callers, so its own catch is where
		/// its failures end up.
		/// </summary>
		async void CheckForUpdate(string version)
		{
			try
			{
				var service = GardevexApplication.Current.Container.Resolve<IUpdateVersionService>();
				var response = await service.CheckForUpdate(version);
				// The first action runs on iOS and the second on Android, and no other platform
				// runs either.
				Device.OnPlatform(
					() =>
					{
						if (response.iOS != null)
						{
							RenderUpdate(response.iOS);
						}
					},
					() =>
					{
						if (response.Android != null)
						{
							RenderUpdate(response.Android);
						}
					});
			}
			catch (Exception ex)
			{
				var newEx = new Exception("Unable to check for update - network/time-out", ex);
				Insights.Report(newEx);
			}
		}

		async void RenderUpdate(PlatformInformation information)
		{
			if (information == null)
				return;

			var didUpgrade = await NavigationManager.Current.ShowMessageBox(
				"Update Required",
				information.Content,
				"Update", information.IsCritical ? null : "Later");
			if (didUpgrade)
			{
				Device.OpenUri(new Uri(information.AppUpdateUrl));
			}
		}
	}
}
