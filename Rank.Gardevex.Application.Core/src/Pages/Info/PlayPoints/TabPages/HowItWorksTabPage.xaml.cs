/*
 * Code-behind for a tab that either takes a card number and date of birth to link a points account
 * or, once an account is linked, shows its points balance with a refresh button. The constructor
 * lays out both sets of controls, wires the submit and refresh commands to their buttons, then
 * asks the business service for a stored membership number to choose which set to show. Submitting
 * looks up a membership number from the card and birth date, registers it with the push messaging
 * library, fetches the balance and switches to the logged-in view. Refreshing fetches the balance
 * again for the stored membership number. The isLoggedIn flag drives both control visibility and
 * which scroll view the base page exposes.
 */
using System;
using System.Threading.Tasks;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Controls;
using Xamarin.Forms;
using Donky.Core;
using Donky.Core.Registration;
using Donky.Messaging.Push.Logic;

namespace Rank.Gardevex.Application.Core.Pages.Info.PlayPoints.TabPages
{
    [ViewModelType(typeof(HowItWorksViewModel))]
    public partial class HowItWorksTabPage : InfoTabPageBase
    {
        /// <summary>
        /// Backing field for isLoggedIn; it starts false, so the card entry form is the default
        /// until a membership number is found.
        /// </summary>
        bool _isLoggedIn;
        Command _submitCommand;
        Command _refreshCommand;

        /// <summary>
        /// Also raises a change for ScrollViewControl, because that override returns a different
        /// scroll view depending on this flag.
        /// </summary>
        public bool isLoggedIn{
            get {
                return _isLoggedIn;
            }
            set {
                if (_isLoggedIn != value)
                {
                    _isLoggedIn = value;
                    OnPropertyChanged("ScrollViewControl");
                    OnPropertyChanged("isLoggedIn");
                }
            }
        }

        /// <summary>
        /// Together these count the first two LayoutChanged events of InfoContainer, so the
        /// pre-login scroll content starts growing only from the third event.
        /// </summary>
        bool pageHasLoadedFirst = false;
        bool pageHasLoadedSecond = false;

        /// <summary>
        /// InitializeComponent must run before any named control is touched, and both commands are
        /// created before SetUpElements and SetUpLoggedInElements because those assign them to the
        /// buttons; built later, the buttons would get null.
        /// </summary>
        public HowItWorksTabPage(PlaypointPageParameters navigationParameter)
        {
            NavigationParameter = navigationParameter;
            this.InitializeComponent();
            RootLayout.Fill();
            Indicator.Fill();

            Background.Fill();
            BackgroundOverlay.Fill();

            // Pins the header to the height it currently has, spanning the full width at the top.
            Header.FillX().Height(Header.ActualHeight()).Top();

            // The catch resets the entry form and releases one activity indicator reference, the
            // same as the catch inside SetupPlaypointsInit.
            submitCommand = new Command(()=>{
                try
                {
                    SetupPlaypointsInit();
                }catch(Exception){
                    ViewModel.NavigationManager.ShowMessageBox("Customer not found!","Sorry, we are unable to match that card number and date of birth. Please try again, ensuring you enter the correct number on the back of your card. Alternatively, call us on 0800 123 4567. Thank you.","OK","");
                    PlaypointBalance.Text = "";
                    CardNumberEntry.Text = "";
                    DOBPicker.NullableDate = null;
                    ViewModel.DecreaseActivityIndicatorReference();
                }
            });

            // An empty membership number means no account is linked, so the tab falls back to the
            // entry form instead of fetching a balance.
            refreshCommand = new Command(async()=>{
                string membershipNo = await GetMembershipNo();
                if(!string.IsNullOrEmpty(membershipNo)){
                    RefreshPlaypoints();
                }else{
                    isLoggedIn = false;
                    SetUpVisability(isLoggedIn);
                }
            });

            // Default
            PlaypointBalance.Text = PlayPointsViewModel.balance.ToString();

            // Layout of both control sets happens before the visibility decision, and
            // DecideIfLoginFormIsShown is not awaited, so the constructor returns before the
            // lookup finishes.
            SetUpElements();
            SetUpLoggedInElements();
            DecideIfLoginFormIsShown();

        }

        Command submitCommand{
            get{
                return _submitCommand;
            }
            set{
                if(_submitCommand != value){
                    _submitCommand = value;
                    this.OnPropertyChanged("submitCommand");
                }
            }
        }

        Command refreshCommand
        {
            get
            {
                return _refreshCommand;
            }
            set
            {
                if (_refreshCommand != value)
                {
                    _refreshCommand = value;
                    this.OnPropertyChanged("refreshCommand");
                }
            }
        }

        async void DecideIfLoginFormIsShown(){
            try{
                string membershipNo = await GetMembershipNo();
                // Null and empty both count as not logged in; the parameterless GetMembershipNo
                // already maps null to empty.
                isLoggedIn = membershipNo != null && membershipNo != string.Empty;

                if(isLoggedIn)
                    RefreshPlaypoints();
            }catch(Exception){}

            // Runs even after a swallowed exception, in which case isLoggedIn keeps its earlier
            // value, false on first load, and the entry form shows.
            SetUpVisability(isLoggedIn);
        }
            
        void SetUpElements()
        {
            this.preLoggedInLayout.Fill().Below(Header, 10);

            this.Scroll.FillX().FillY(Header).Top();

            // Device.OnPlatform takes iOS, Android and Windows Phone values in that order; here
            // all three are 80.
            this.PlayPointDesc.FillX(null, null, 15).Height(Device.OnPlatform<Double>(80,80,80)).Below(Header,10).Top();

            this.CardNumberGrid.Fill(15).Below(PlayPointDesc, 10);
            this.CardNumberLabel.FillX().Below(PlayPointDesc,10).Height(30);

            CardNumberEntry.Keyboard = Keyboard.Numeric;
            // The entry fills the width up to the card image, which sits to its right.
            this.CardNumberEntry.FillX(null, this.CardImage).Below(this.CardNumberLabel, 10).Height(20);
            this.CardImage.FillX(this.CardNumberEntry, null).Height(20);
            this.CardImage.Width(30).Height(20);
            this.CardImage.TranslationY = 3;

            this.DOBLabel.FillX(null, null, 15).Below(this.CardNumberEntry, 10).Height(30);
            this.DOBPicker.FillX(null, null, 15).Below(this.DOBLabel, 10).Height(20);

            this.SubmitButton.Command = submitCommand;
            this.SubmitButton.Fill(15).Below(this.DOBPicker, Device.OnPlatform<Double>(20,30,30)).Height(40).Width(120);


            this.InfoContainer.FillX().Top(300).Left(5);

            // Trace: event one sets only pageHasLoadedFirst, event two sets pageHasLoadedSecond,
            // and from event three on each event adds 10 to the scroll content height and lays it
            // out again.
            this.InfoContainer.LayoutChanged += (s,e) =>
            {
                if (this.pageHasLoadedSecond) {
                    this.ScrollContent.Height(this.ScrollContent.ActualHeight()+10);
                    this.ScrollContent.DoLayout();
                }

                if (this.pageHasLoadedFirst) {
                    this.pageHasLoadedSecond = true;
                }
                this.pageHasLoadedFirst = true;
            };
        }
        void SetUpLoggedInElements()
        {
            this.LoggedInLayout.Fill().Below(Header, 10).Top(120);
            this.ScrollLogin.FillX().FillY(Header).Top();
            // The frame is 107 high on iOS and 122 on the other platforms.
            this.BorderFrame.FillX(null, null, 10).Height(Device.OnPlatform<Double>(107,122,122)).Below(LoggedInLayout,10).Top();

            this.PlaypointGrid.Fill(5).Below(BorderFrame,10).CenterY();

            this.PlaypointBalanceDesc.FillX().Height(30).Below(LoggedInLayout,0).Top();
            this.PlaypointBalance.FillX().Height(30).Below(PlaypointBalanceDesc,0);

            RefreshButton.Command = refreshCommand;
            RefreshButton.Size(50,50).Height(50).Width(50);
            RefreshButtonInfo.FillX().CenterX().Height(Device.OnPlatform<Double>(20, 30, 30)).AddPadding(new Thickness(0,20));
            RefreshButtonInfo.TranslationY = Device.OnPlatform(-14, -10, -10);

            this.InfoContainerLoggedIn.FillX().Top(145).Left(5);

            // Unlike the pre-login container, this grows the logged-in scroll content by 30 on
            // every layout change, including the first.
            this.InfoContainerLoggedIn.LayoutChanged += (s, e) =>
            {
                this.ScrollContentLogin.Height(this.ScrollContentLogin.ActualHeight()+30);
                this.ScrollContentLogin.DoLayout();
            };
            
        }
        /// <summary>
        /// Posted to the main thread because callers run after awaited service calls. The two
        /// control groups are set to opposite values, so exactly one is visible.
        /// </summary>
        void SetUpVisability(bool loggedIn)
        {
            Device.BeginInvokeOnMainThread(()=>{
                preLoggedInLayout.IsVisible = !isLoggedIn;
                PlayPointDesc.IsVisible = !isLoggedIn;
                CardNumberGrid.IsVisible = !isLoggedIn;
                CardNumberLabel.IsVisible = !isLoggedIn;
                CardImage.IsVisible = !isLoggedIn;
                CardNumberEntry.IsVisible = !isLoggedIn;
                DOBLabel.IsVisible = !isLoggedIn;
                DOBPicker.IsVisible = !isLoggedIn;
                SubmitButton.IsVisible = !isLoggedIn;
                Scroll.IsVisible = !isLoggedIn;
                InfoContainer.IsVisible = !isLoggedIn;
                ScrollContent.IsVisible = !isLoggedIn;

                LoggedInLayout.IsVisible = isLoggedIn;
                ScrollLogin.IsVisible = isLoggedIn;
                ScrollContentLogin.IsVisible = isLoggedIn;
                PlaypointBalanceDesc.IsVisible = isLoggedIn;
                PlaypointBalance.IsVisible = isLoggedIn;
                BorderFrame.IsVisible = isLoggedIn;
                RefreshButton.IsVisible = isLoggedIn;
                RefreshButtonInfo.IsVisible = isLoggedIn;
            });
        }

        /// <summary>
        /// The base page gets whichever scroll view is currently visible.
        /// </summary>
        public override ScrollViewControl ScrollViewControl {
            get {
                return isLoggedIn ? ScrollLogin : Scroll;
            }
        }

        /// <summary>
        /// Fetches a fresh token and the stored membership number, then the balance, and writes it
        /// to the label on the main thread. It does not update PlayPointsViewModel.balance.
        /// </summary>
        async void RefreshPlaypoints(){
            ViewModel.IncreaseActivityIndicatorReference();
            try
            {
                AuthToken token = await GetAuthToken();
                string membershipNo = await GetMembershipNo();

                int playpointBalance = await GetPlaypointBalance(token, membershipNo);
                Device.BeginInvokeOnMainThread(()=>{
                    PlaypointBalance.Text = playpointBalance.ToString();
                });
            }catch(Exception){
                ViewModel.NavigationManager.ShowMessageBox("Customer not found!","Sorry, we are unable to match that card number and date of birth. Please try again, ensuring you enter the correct number on the back of your card. Alternatively, call us on 0800 123 4567. Thank you.","OK","");
                PlaypointBalance.Text = "";
                CardNumberEntry.Text = "";
                DOBPicker.NullableDate = null;
            }
            // Placed after the try/catch so the single increase is matched on both the success and
            // the failure path.
            ViewModel.DecreaseActivityIndicatorReference();
        }

        /// <summary>
        /// Runs the submit flow: token, membership lookup by card and birth date, push
        /// registration, balance fetch, then a switch to the logged-in view. Any failure goes to
        /// the catch, which shows the message and clears the form.
        /// </summary>
        async void SetupPlaypointsInit()
        {
            try
            {
                ViewModel.IncreaseActivityIndicatorReference();

                AuthToken token = await GetAuthToken();

                string membershipNo = await GetMembershipNo(token,CardNumberEntry.Text,FormatDateOfBirth(DOBPicker.Date));
                // A null result is turned into an exception so it takes the same reset path as a
                // failed service call.
                if (membershipNo == null)
                {
                    throw new Exception("Membership number not found!");
                }
                else 
                {
                    // Set Donky ID
                    SetDonkyId(membershipNo);    
                }

                int playpointBalance = await GetPlaypointBalance(token, membershipNo);
                // Stored in the shared view model so the constructor can show it as the default
                // balance the next time the page is built.
                PlayPointsViewModel.balance = playpointBalance;

                PlaypointBalance.Text = playpointBalance.ToString();
                isLoggedIn = true;
                SetUpVisability(isLoggedIn);
                // Forces a new layout because the visible control set has just changed.
                ForceLayout();

                ViewModel.DecreaseActivityIndicatorReference();
            }
            catch(Exception)
            {
                ViewModel.NavigationManager.ShowMessageBox("Customer not found!","Sorry, we are unable to match that card number and date of birth. Please try again, ensuring you enter the correct number on the back of your card. Alternatively, call us on 0800 123 4567. Thank you.","OK","");
                PlaypointBalance.Text = "";
                CardNumberEntry.Text = "";
                DOBPicker.NullableDate = null;
                ViewModel.DecreaseActivityIndicatorReference();
            }
        }


        /// <summary>
        /// No zero padding: 5 March 1990 becomes "1990-3-5".
        /// </summary>
        string FormatDateOfBirth(DateTime date){
            return string.Format("{0}-{1}-{2}",date.Year,date.Month,date.Day);
        }

        void GetPlaypointsInformation()
        {
            var x = GetAuthToken();
        }

        /// <summary>
        /// Returns the membership number already held by the business service, with null mapped to
        /// an empty string so callers can test for emptiness only.
        /// </summary>
        async Task<string> GetMembershipNo()
        {
            var result = await ViewModel.BusinessService.GetMembershipNumber();
            return result.MembershipNo ?? string.Empty;
        }

        /// <summary>
        /// Unlike the parameterless overload, this can return null, which SetupPlaypointsInit
        /// checks for.
        /// </summary>
        async Task<string> GetMembershipNo(AuthToken token,string cardNumber,string dateOfBirth)
        {
            var result = await ViewModel.BusinessService.GetMembershipNumberFromCardNumber(token, cardNumber,dateOfBirth);
            return result.MembershipNo;
        }

        async Task<int> GetPlaypointBalance(AuthToken token, string membershipNo)
        {
            var result = await ViewModel.BusinessService.GetPlaypointBalance(token, membershipNo);
            return result.pointsBalance;
        }

        async Task<AuthToken> GetAuthToken()
        {
            return await ViewModel.BusinessService.GetOAuthToken();
        }

        /// <summary>
        /// Uses the membership number as both the user id and the display name for push
        /// registration.
        /// </summary>
        void SetDonkyId(string membershipNumber)
        {
            var userDetails = new UserDetails();
            userDetails.UserId = membershipNumber;
            userDetails.DisplayName = membershipNumber;
            // When the push library is not initialised the registration update is skipped, and
            // when it is, the returned task is not awaited.
            if(DonkyCore.Instance.IsInitialised){
                DonkyCore.Instance.RegistrationController.UpdateRegistrationDetailsAsync(userDetails, null);
            }
        }
    }
}
