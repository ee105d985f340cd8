/*
 * Supplies the Play Points "How it works" tab: a fixed card image, an empty card number, and two
 * hard-coded lists of titled paragraphs. The first list is InfoContentHardCode and the second is
 * InfoContentLoggedInHardCode. The constructor pins InfoTab, and the tab index is fixed at 0.
 * Initialize rebuilds both lists and only then awaits the shared base initialization. Both
 * builders turn a title-to-text dictionary into ShortTextItem objects, one per entry.
 */
namespace Rank.Gardevex.Application.Core.Pages.Info.PlayPoints.TabPages
{
    using System.Collections.Generic;

    using Rank.API.Contracts.Data;
    using Rank.Gardevex.Application.Core.Pages.Info.Model;
    using ShortTextItem = Rank.Gardevex.Application.Core.Pages.Info.Model.ShortTextItem;
    
    using System;
    using System.Threading.Tasks;

    public class HowItWorksViewModel : PlaypointsTabsBaseViewModel
    {
        private string _cardImageSource;

        /// <summary>
        /// After construction this holds an empty string, not null.
        /// </summary>
        private string _cardNumberTextField;

        public HowItWorksViewModel()
        {
            // Set here so that InfoTab already holds its value before Initialize runs.
            this.InfoTab = InfoItems.HowItWorks;
            this.CardImageSource = "PlayPointCard.png";

            // Assigned through the property, so a notification is raised, because an empty string
            // differs from the initial null field.
            CardNumberTextField = "";
        }

        public string CardImageSource
        {
            get
            {
                return _cardImageSource;
            }
            set
            {
                // Static string.Equals compares by value and treats two nulls as equal, so
                // reassigning the same text raises nothing.
                if (string.Equals(_cardImageSource, value))
                {
                    return;
                }
            
                _cardImageSource = value;
                this.RaisePropertyChanged("CardImageSource");
            }
        }

        public string CardNumberTextField
        {
            get
            {
                return _cardNumberTextField;
            }
            set
            {
                if (string.Equals(_cardNumberTextField, value))
                {
                    return;
                }
            
                _cardNumberTextField = value;
                this.RaisePropertyChanged("CardNumberTextField");
            }
        }   
        
        protected override string ReadyAnalyticsReport
        {
            get { return "PlaypointsHowItWorksTab"; }
        }

        public override async Task Initialize()
        {
            // Both lists are assigned before the await, so they are in place even while base
            // initialization is still pending. Each call builds new List instances, so the
            // reference checks in the setters always let the notifications through.
            this.InfoContentHardCode = SetupInfoContent();

            this.InfoContentLoggedInHardCode = SetupLoggedInInfoContent();

            await base.Initialize();
        }

        public override int TabIndex
        {
            get
            {
                // Fixed position of this tab in the Play Points tab set; TCViewModel uses 2.
                return 0;
            }
        }
        private IEnumerable<ShortTextItem> _infoContentHardCode;

        public IEnumerable<ShortTextItem> InfoContentHardCode
        {
            get
            {
                return this._infoContentHardCode;
            }

            set
            {
                // This is a reference comparison. The same list instance is ignored, but any new
                // list notifies, even with identical items.
                if (this._infoContentHardCode == value)
                {
                    return;
                }

                this._infoContentHardCode = value;
                this.RaisePropertyChanged("InfoContentHardCode");
            }
        }

        private IEnumerable<ShortTextItem> _infoContentHardCodeLoggedIn;

        public IEnumerable<ShortTextItem> InfoContentLoggedInHardCode
        {
            get
            {
                return this._infoContentHardCodeLoggedIn;
            }

            set
            {
                if (this._infoContentHardCodeLoggedIn == value)
                {
                    return;
                }

                this._infoContentHardCodeLoggedIn = value;
                this.RaisePropertyChanged("InfoContentLoggedInHardCode");
            }
        }

        public IEnumerable<ShortTextItem> SetupLoggedInInfoContent()
        {
            // Builds a one-item list: a single title with its three joined paragraphs.
            var result = new List<ShortTextItem>();

            string textMessageHardCode = "To redeem in your local casino, just take your Play Points card to the cashier, who will redeem your Play Points for gaming vouchers, poker, or order a Play Points gift of your choosing. \n";
            // Paragraphs are joined with newline characters, so the content breaks onto new lines
            // between them.
            textMessageHardCode = textMessageHardCode + "If you'd like to redeem your Play Points for food and drink, just hand over your card at the till when ordering. You can pay fully or part-pay for your order using Play Points.\n";
            textMessageHardCode = textMessageHardCode + "Remember, you can collect and redeem PLAY POINTS in most of our casinos and online, on our gardevexcasinos website, so wherever you are, be sure to use your PLAY POINTS card!";

            string tileTitleHardCode = @"What are you going to do with your PLAY POINTS?";

            // The dictionary only pairs the title with its text, and its single entry yields
            // exactly one ShortTextItem.
            Dictionary<string, string> content = new Dictionary<string, string> { 

                { tileTitleHardCode, textMessageHardCode }

                }; 

            foreach (KeyValuePair<string, string> infoEntry in content)
            {
                // Title comes from the key and Content from the value; no other properties are
                // set.
                ShortTextItem infoItem = new ShortTextItem
                {
                    Title = infoEntry.Key,
                    Content = infoEntry.Value 
                };

                result.Add(infoItem);
            }

            return result;
        }

        public IEnumerable<ShortTextItem> SetupInfoContent()
        {
            // never changes, so we'll just do it
            var result = new List<ShortTextItem>();

            string howItWorksText = "Play Points are our way of saying thanks. Whether you sit at our bar or at our gaming test tables, if you’ve registered an account with us you can earn Play Points whenever you spend at Gardevex Casinos. You can spend your Play Points as you would your money – in casino or online – or you can choose from the rewards available on our website.";

            string howItWorksTitle = @"How it works";

            string howToEarnText = "Hand us your card when you buy in at the gaming tables, and at the bar when you order. For slots and electronic games, make sure to insert your card in the machine when you begin to play.";

            string howToEarnTitle = @"How to earn";

            string howToSpendText = "Bring your Play Points card to our cash desk to swap points for gaming chips or vouchers. If you would like to put your points towards food and drink, let our bar or waiting team know and they'll take the balance off your total bill. You can check your Play Points balance by inserting your card into any gaming machine. To order a reward from our online catalogue, hand your Play Points card to our team at the cash desk, where you can also check your balance at any time.";

            string howToSpendTitle = @"How to spend";

            string connectCollectText = "Connect. Collect. \nPlay Points are banked automatically when you play online. \nTo link your Play Points card to your online account, or to choose from our rewards, visit our website. \nTo link your card.Register an account or login.Click 'Link your card'.Enter your Play Points card number and date of birth.Click ‘Continue’. Your balance will update automatically.";
            string connectCollectTitle = @"Connect. Collect";

            // Titles are the dictionary keys, so two sections with the same title would make this
            // initializer throw an ArgumentException.
            Dictionary<string, string> content = new Dictionary<string, string> { { howItWorksTitle, howItWorksText }, { howToEarnTitle, howToEarnText }, { howToSpendTitle, howToSpendText}, { connectCollectTitle,connectCollectText}};

            // Yields four items, one per section.
            foreach (KeyValuePair<string, string> infoEntry in content)
            {
                ShortTextItem infoItem = new ShortTextItem
                {
                    Title = infoEntry.Key,
                    Content = infoEntry.Value 
                };

                result.Add(infoItem);
            }

            return result;

        }
    }
}
