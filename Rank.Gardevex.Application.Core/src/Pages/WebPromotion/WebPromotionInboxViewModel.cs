/*
 * Loads the user's promotions into a bindable list and keeps two visibility flags in step with it:
 * the list shows when it has items, and the no-promotions message shows when it is empty.
 * Initialize resolves IPromotionService, fills Messages, sets the texts and the close command, and
 * then subscribes to "DeletePromotion" messages. A message removes that promotion through the
 * service and from Messages, and both flags are recalculated. OnDestroy drops the subscription.
 */
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Donky.Messaging.Rich.Logic;
using Unity;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.WebPromotion
{
	public class WebPromotionInboxViewModel : ViewModelBase<WebPromotionInboxPageParameter>
	{
		ObservableCollection<RichMessage> _messages;
		string _titleText;
		string _closeText;
		bool _isNoPromotionsMessageVisible;
		bool _promotionsVisible;
		CancellableCommand _closeCommand;

		public WebPromotionInboxViewModel ()
		{
		}

		protected override string ReadyAnalyticsReport
		{
			get
			{
				return null;
			}
		}

		public ObservableCollection<RichMessage> Messages
		{
			get
			{
				return _messages;
			}
			set
			{
				// Each setter raises PropertyChanged only when the value actually changes. Strings
				// compare by value, and collections and commands compare by reference.
				if (_messages == value)
				{ return; }
				_messages = value;
				RaisePropertyChanged("Messages");
			}
		}

		public string TitleText
		{
			get
			{
				return _titleText;
			}
			set
			{
				if (_titleText == value)
				{ return; }
				_titleText = value;
				RaisePropertyChanged("TitleText");
			}
		}

		public string CloseText
		{
			get
			{
				return _closeText;
			}
			set
			{
				if (_closeText == value)
				{ return; }
				_closeText = value;
				RaisePropertyChanged("CloseText");
			}
		}

		public bool IsNoPromotionsMessageVisible
		{
			get
			{
				return _isNoPromotionsMessageVisible;
			}
			set
			{
				if (_isNoPromotionsMessageVisible == value)
				{ return; }
				_isNoPromotionsMessageVisible = value;
				RaisePropertyChanged("IsNoPromotionsMessageVisible");
			}
		}

		public bool PromotionsVisible
		{
			get
			{
				return _promotionsVisible;
			}
			set
			{
				if (_promotionsVisible == value)
				{ return; }
				_promotionsVisible = value;
				RaisePropertyChanged("PromotionsVisible");
			}
		}

		public CancellableCommand CloseCommand
		{
			get
			{
				return _closeCommand;
			}
			private set
			{
				if (_closeCommand == value)
				{ return; }
				_closeCommand = value;
				RaisePropertyChanged("CloseCommand");
			}
		}

		public override async Task Initialize(object navigationParameter)
		{
			await base.Initialize(navigationParameter);

			var promotionService = GardevexApplication.Current.Container.Resolve<IPromotionService> ();

			// The service may return null; Messages then becomes an empty collection.
			IEnumerable<RichMessage> promotions = await promotionService.GetAllPromotions ();

			Messages = new ObservableCollection<RichMessage> (promotions ?? Enumerable.Empty<RichMessage> ());

			TitleText = "Notifications";
			CloseText = "Menu";

			// The two flags are always opposites. For example, 0 promotions shows the message and
			// hides the list, while 3 promotions does the reverse.
			IsNoPromotionsMessageVisible = Messages == null || Messages.Count () == 0;
			PromotionsVisible = !IsNoPromotionsMessageVisible;

			CloseCommand = Do(() => NavigationManager.Close(), true);

			SetupContextActions (promotionService);
		}

	    private void SetupContextActions(IPromotionService promotionService)
		{
			// Removing any earlier subscription first means a repeated Initialize on the same
			// instance still leaves just one handler. Otherwise one message would delete the
			// promotion twice.
			MessagingCenter.Unsubscribe<RichMessage>(this, "DeletePromotion");
			MessagingCenter.Subscribe<RichMessage>(this, "DeletePromotion", async (message) => {
				if(message == null)
					return;

				// The promotion is deleted through the service before it is removed locally. The
				// Remove below relies on the sent RichMessage being the same instance held in
				// Messages.
				promotionService.DeletePromotion(message.MessageId);

				Messages.Remove(message);

				// The visibility is recalculated after each delete, so removing the last promotion
				// switches the page over to the no-promotions message.
				PromotionsVisible = Messages.Count() > 0;
				IsNoPromotionsMessageVisible = !PromotionsVisible;
				});
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();
			// Unsubscribes so a closed inbox no longer deletes the promotions of the next one.
			MessagingCenter.Unsubscribe<RichMessage> (this, "DeletePromotion");
		}
	}
}
