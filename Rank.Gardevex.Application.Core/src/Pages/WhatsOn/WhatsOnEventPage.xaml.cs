using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.WhatsOn.Model;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rank.Gardevex.Application.Core.Pages.WhatsOn
{
	[ViewModelType(typeof(WhatsOnEventViewModel))]
	public partial class WhatsOnEventPage : PageBase
	{
		//////////////////////////////////////////////////////////////////////////////////////////
		// Statics

		// Useful constants
		private static readonly double Margin = Theme.Current.ScreenSize.Width * 0.03;
		/// <summary>
		/// Usable width inside the side margins, each margin being 3% of the screen width; on a
		/// 400-wide screen that is 400 - 2 * 12 = 376.
		/// </summary>
		private static readonly double ClientWidth = Theme.Current.ScreenSize.Width - 2 * Margin;
		private static readonly double ImageWidth = ClientWidth * 0.3;
		/// <summary>
		/// Image is 30% of the client width with a 4:3 aspect, so 376 gives about 112.8 by 84.6.
		/// </summary>
		private static readonly double ImageHeight = ImageWidth * 3 / 4;
		private const int LabelHeight = 85;

		//////////////////////////////////////////////////////////////////////////////////////////
		// Instance 

		// Constructor
		public WhatsOnEventPage(WhatsOnEventParameter navigationParameter)
		{
			// Set before InitializeComponent so anything built from the XAML can already read the
			// parameter.
			NavigationParameter = navigationParameter;

			// Initialise the controls from the XAML
			InitializeComponent();

			// Set overflow for NarrowDescription
			NarrowDescription.TruncateRemainder = WideDescription;

			// Layout the root at a Z order of 0
			L.Fill(RootLayout, 0);

			// Layout the header
			L.Height(L.Top(L.FillX(Header), 0), 40);
			L.CenterY(L.Left(L.Size(BackIcon, L.IconSize), 5), Header);
			L.CenterY(L.Height(L.FillX(TitleText, BackIcon, null, 5), 30), Header);
			// Caps title text at the width fixed by the layout just above, so this must follow
			// that FillX call.
			TitleText.TruncateToWidth = L.Rect(TitleText).Width;

			// Layout the scroll
			L.FillY(L.FillX(Scroll, null, null, Margin), Header, null);

			// Resize labels after titling
			L.Top(L.Height(L.FillX(CasinoName, null, null, 5), L.AutoSize), 10);
			L.Left(L.BelowPrev(L.Height(L.Width(SubTitleText, ClientWidth - 10), L.AutoSize), 20), 5);

			// Create delegates that reformat on loads
			NarrowDescription.Loaded += (sender, args) => { LayoutDependants(); };
			// Every label that can change height on load triggers a full relayout, because later
			// rows are placed below earlier ones.
			SubTitleText.Loaded += (sender, args) => { LayoutDependants(); };
			CasinoName.Loaded += (sender, args) => { LayoutDependants(); };
			WideDescription.Loaded += (sender, args) => { LayoutDependants(); };

			// Perform initial layout of stuff with fixed size text.
			LayoutDependants();

			// Layout the indicator
			L.Fill(Indicator);
		}

		// Performs layout of controls that are influenced by the actual size of text
		private void LayoutDependants()
		{
			// Calculate the current client width
			double ClientWidth = Theme.Current.ScreenSize.Width - 2 * Margin;

			// Position SubTitle after CasinoName
			L.BelowPrev(SubTitleText, 5);

			// Position the fields for date/time
			L.Left(L.BelowPrev(L.Size(WhenPrompt, 38, 25), 20), Margin);
			L.CenterY(L.AfterPrev(L.Size(WhenText, ClientWidth - 38 - 10 - 2 * Margin, 25)), WhenPrompt);
			L.Left(L.BelowPrev(L.Size(DayPrompt, 28, 25)), Margin);
			L.CenterY(L.AfterPrev(L.Size(DayText, ClientWidth / 2 - 28 - 10, 25)), DayPrompt);
			// When the day row is hidden, the start prompt moves from the middle column to the
			// left margin.
			L.Left(L.CenterY(L.Size(StartPrompt, 58, 25), DayPrompt), DayPrompt.IsVisible ? ClientWidth / 2 : Margin);
			L.CenterY(L.AfterPrev(L.Size(StartText, ClientWidth / 2 - 58 - 10, 25)), StartPrompt);

			// Position the rounded box around the date time
			double BoxHeight = WhenPrompt.Height + DayPrompt.Height + 4;
			// Box is placed 18 below the subtitle, two less than the 20 gap above WhenPrompt, so
			// it frames the date rows.
			L.Left(L.Below(L.Size(SchedulingBox, ClientWidth - 10, BoxHeight), SubTitleText, 18), 5);

			// Calculate new element positioning
			L.Below(L.Left(L.Size(EventImage, ImageWidth, ImageHeight), 5), SchedulingBox, 10);

			// Position the description
			L.AfterPrev(L.Below(L.Size(NarrowDescription, ClientWidth - 20 - ImageWidth, LabelHeight), SchedulingBox, 10), 10);
			// Text that does not fit beside the image flows into this full-width label below it.
			L.Left(L.BelowPrev(L.Width(L.Height(WideDescription, L.AutoSize, true), ClientWidth - 10)), 5);

			// Position the share control
			L.BelowPrev(L.Left(L.Size(Share, L.LargeIconSize), 5), 30);

			// Set full control layout
			L.Height(L.FillX(ScrollContent), ScrollContent.ActualHeight());
			// Content height is recomputed last, after every child has been placed.
			ScrollContent.DoLayout();
		}
	}
}
