/*
 * Displays a casino's weekly opening hours, bound to the opening-times dictionary of the binding
 * context. Each time the bound dictionary changes, the change callback discards all child views
 * and rebuilds them. It shows a single "open 24hrs" banner when there is no data or all seven days
 * span 24 hours, and otherwise a timetable with one column per day. Labels are placed at fixed
 * offsets, and the layout is rerun after every rebuild.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.CasinoDetails
{
	public class OpeningTimesControl : LayoutControl 
	{
		public OpeningTimesControl()
		{
			this.SetBinding<CasinoDetailsViewModel>(TimesProperty, c => c.CasinoDetails.OpeningTimes);
		}

		public Dictionary<DayOfWeek, OpeningTime> Times
		{
			get { return (Dictionary<DayOfWeek, OpeningTime>)GetValue(TimesProperty); }
			set
			{
				// Dictionary has no == overload, so this compares references: assigning the same
				// instance after changing its contents does not rebuild the view.
				if (Times == value)
				{
					return;
				}
				SetValue(TimesProperty, value);
				OnPropertyChanged("Times");
			}
		}

		public static readonly BindableProperty TimesProperty = BindableProperty.Create<OpeningTimesControl, Dictionary<DayOfWeek, OpeningTime>>(
			control => control.Times,
			default(Dictionary<DayOfWeek, OpeningTime>),
			BindingMode.OneWay,
			null, TimesChanged);

		private static void TimesChanged(BindableObject bindable, Dictionary<DayOfWeek, OpeningTime> oldvalue, Dictionary<DayOfWeek, OpeningTime> newvalue)
		{
			var control = (OpeningTimesControl)bindable;
			// Both render paths only add children, so without this clear the labels from earlier
			// renders would pile up.
			control.Children.Clear();
			if (newvalue == null || newvalue.Count == 0 || Is24Hours(newvalue))
			{
				control.Render24Hours();
			}
			else
			{
				control.RenderTimeTable(newvalue);
			}
			control.DoLayout();
		}

		private static bool Is24Hours(Dictionary<DayOfWeek, OpeningTime> newvalue)
		{
			// The cast truncates, so a 23h30m span counts as 23 and fails the test. Only a
			// dictionary holding exactly seven entries, each spanning 24 truncated hours, shows
			// the banner.
			return newvalue.Count == 7 && newvalue.Values.All(ot => (int)(ot.EndTime - ot.StartTime).TotalHours == 24);
		}

		private void Render24Hours()
		{
			var view = new FileImageControl { Source = "open24HoursBorder.png" };
			view.FillX(margin: 10).Height(80);
			Children.Add(view);
			var openLabel = new CustomFontLabel
			{
				Text = "This casino is open",
				ClassId = "normalTextColor, largeFont",
				TextColor = Theme.Current.White,
				XAlign = TextAlignment.Center,
				YAlign = TextAlignment.End
			};

			openLabel.FillX().Height(20).Top(20);
			var label24Hours = new CustomFontLabel
			{
				Text = " 24hrs",
				ClassId = "exclamationTextColor, largeFont",
				XAlign = TextAlignment.Center,
				YAlign = TextAlignment.Start
			};

			label24Hours.FillX().Height(20).Top(40);
			Children.Add(openLabel);
			Children.Add(label24Hours);
		}
		
		private void RenderTimeTable(Dictionary<DayOfWeek, OpeningTime> times)
		{
			var separatorLine = new SeparatorLine
			{
				Stroke = Theme.Current.SeparatorLineColor,
				StrokeThickness = 4,
				HeightRequest = 4
			};

			separatorLine.FillX().Height(4).Top(32).Left(10);
			Children.Add(separatorLine);
			// Columns share the separator's width minus its 10 left margin; for example, a
			// 310-wide line with 7 days gives 300 / 7 ≈ 42.9 per column.
			double width = (separatorLine.Rect().Width-10) / times.Count;
			var currentFormat = DateTimeFormatInfo.CurrentInfo;
			int offset = 0;
			var sortedDictionary = times.ToList();
			// Sunday always sorts after every other day, so the week runs Monday to Sunday; for
			// example, {Sunday, Monday, Tuesday} becomes Monday, Tuesday, Sunday.
			sortedDictionary.Sort((p1, p2) => p1.Key == DayOfWeek.Sunday ? 1 : p2.Key == DayOfWeek.Sunday ? -1 : p1.Key.CompareTo(p2.Key));

			foreach (var time in sortedDictionary)
			{				
				var dayLabel = new CustomFontLabel
				               {
					               Text = currentFormat.GetAbbreviatedDayName(time.Key),
					               ClassId = "whiteTextColor, largeFont",
					               XAlign = TextAlignment.Center,
					               YAlign = TextAlignment.Center,
					               HorizontalOptions = new LayoutOptions
					                                   {
						                                   Alignment = LayoutAlignment.Fill,
						                                   Expands = true
					                                   }
				               };

				// Each column starts at 10 + offset × width, lining up with the separator's left
				// margin.
				dayLabel.Size(width, 20).Top(5).Left(10 + offset * width);
				Children.Add(dayLabel);

				// The "htt" format gives the unpadded 12-hour hour plus the AM/PM designator,
				// lowercased, and drops minutes; for example, 14:30 becomes "2pm" where the
				// culture's designator is "PM".
				string from = DateTime.Today.Add(time.Value.StartTime).ToString("htt").ToLower();
				string to = DateTime.Today.Add(time.Value.EndTime).ToString("htt").ToLower();

				// A day that spans 24 truncated hours shows "24" above "hrs" instead of its times.
				if ((int)(time.Value.EndTime - time.Value.StartTime).TotalHours == 24)
				{
					from = "24";
					to = "hrs";
				}
				
				var labelFrom = new CustomFontLabel
				{
					Text = from,
					ClassId = "lightGrayedTextColor, largeFont",
					XAlign = TextAlignment.Center,
					HorizontalOptions = new LayoutOptions
					{
						Alignment = LayoutAlignment.Fill,
						Expands = true
					}
				};

				labelFrom.Size(width, 20).Top(40).Left(10 + offset * width);
				Children.Add(labelFrom);

				var labelTo = new CustomFontLabel
				{
					Text = to,
					ClassId = "lightGrayedTextColor, largeFont",
					XAlign = TextAlignment.Center,
					HorizontalOptions = new LayoutOptions
					{
						Alignment = LayoutAlignment.Fill,
						Expands = true
					}
				};

				labelTo.Size(width, 20).Top(70).Left(10 + offset * width);
				Children.Add(labelTo);

				offset++;
			}
		}
	}
}
