/*
 * Starts the Donky analytics, common messaging, push, Xamarin.Forms and rich messaging modules in
 * a fixed order. It then runs the core initialisation with the API key through
 * ExecuteInBackground, so Initialise returns without waiting for it.
 */
using System.Threading.Tasks;
using Donky.Core;
using Donky.Messaging.Rich.Logic;
using Donky.Core.Analytics;
using Donky.Core.Xamarin.Forms;
using Donky.Messaging.Common;
using Donky.Messaging.Push.Logic;
using Donky.Core.Framework.Extensions;

namespace Rank.Gardevex.Application.Core
{
	public static class AppBootstrap
	{
		public static void Initialise()
		{
			// Ordering is important here.
			DonkyCoreAnalytics.Initialise();
			DonkyCommonMessaging.Initialise();
			DonkyPushLogic.Initialise();
			DonkyXamarinForms.Initialise();
			DonkyRichLogic.Initialise();

			InitInternal().ExecuteInBackground();
		}

		private static async Task InitInternal()
		{
			// Add your API Key.
			var result = await DonkyCore.Instance.InitialiseAsync ("YOUR_DONKY_API_KEY");
		}
	}
}
