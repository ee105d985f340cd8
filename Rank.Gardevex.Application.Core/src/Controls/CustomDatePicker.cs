/*
 * Extends the Xamarin.Forms date picker with a nullable date, placeholder text, a text colour and
 * a border flag, all stored as bindable properties. NullableDate binds two-way, and when it gets a
 * non-null value the change callback copies it into the base Date. When the user picks a day, that
 * day is merged with the time of the current NullableDate and written back to NullableDate, and
 * the result is also kept in _selectedDate. Losing focus with no date fills NullableDate from
 * _selectedDate or the current time.
 */
using System;
using Xamarin.Forms;
 
namespace Rank.Gardevex.Application.Core.Controls
{
	public class CustomDatePicker : DatePicker
	{

	    public static readonly BindableProperty TextColorProperty =
	        BindableProperty.Create("TextColor", typeof(Color), typeof(CustomDatePicker), Color.Default);
 
	    public static readonly BindableProperty HasBorderProperty =
	        BindableProperty.Create("HasBorder", typeof(bool), typeof(CustomDatePicker), true);

		/// <summary>
		/// Two-way by default, so a date picked in the control flows back to the bound source; the
		/// default value is null.
		/// </summary>
		public static readonly BindableProperty NullableDateProperty =
			BindableProperty.Create<CustomDatePicker, DateTime?> (i => i.NullableDate, null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: NullableDateChanged);

		/// <summary>
		/// Only non-null values reach Date, so clearing NullableDate leaves the base Date showing
		/// its previous day.
		/// </summary>
		static void NullableDateChanged(BindableObject bindable, DateTime? oldValue, DateTime? newValue)
		{
			var picker = bindable as CustomDatePicker;

			if (picker != null && newValue.HasValue)
			{
				picker.Date = newValue.Value;
			}
		}

		public static readonly BindableProperty NullTextProperty =
			BindableProperty.Create<CustomDatePicker, string> (i => i.NullText, null, defaultBindingMode: BindingMode.TwoWay);

	    public Color TextColor
	    {
	        get
	        {
	            return (Color)GetValue(TextColorProperty);
	        }
	        set
	        {
	            // Returning early on an equal value skips both SetValue and the extra change
	            // notification.
	            if (TextColor == value)
	            {
	                return;
	            }
 
	            SetValue(TextColorProperty, value);
	            OnPropertyChanged("TextColor");
	        }
	    }
 
	    public bool HasBorder
	    {
	        get
	        {
	            return (bool)GetValue(HasBorderProperty);
	        }
	        set
	        {
	            if (HasBorder == value)
	            {
	                return;
	            }
 
	            SetValue(HasBorderProperty, value);
	            OnPropertyChanged("HasBorder");
	        }
	    }

		public DateTime? NullableDate
		{
			get
			{
				return (DateTime?)GetValue(NullableDateProperty);
			}
			set
			{
				if (NullableDate == value)
				{
					return;
				}

				SetValue(NullableDateProperty, value);
				OnPropertyChanged("NullableDate");
			}
		}

		public string NullText
		{
			get
			{
				return (string)GetValue(NullTextProperty);
			}
			set
			{
				if (NullText == value)
				{
					return;
				}

				SetValue(NullTextProperty, value);
				OnPropertyChanged("NullText");
			}
		}

		public CustomDatePicker()
		{
			this.DateSelected += CustomDatePicker_DateSelected;
			this.Unfocused += CustomDatePicker_Unfocused;
		}

		/// <summary>
		/// The last picked date and time.
		/// </summary>
		DateTime? _selectedDate = null;

		void CustomDatePicker_Unfocused (object sender, FocusEventArgs e)
		{
			if (!NullableDate.HasValue) {
				// Leaving the picker with no date falls back to _selectedDate, the last picked date,
				// else the current time.
				NullableDate = _selectedDate != null ? _selectedDate : DateTime.Now;
			}
		}


		void CustomDatePicker_DateSelected (object sender, DateChangedEventArgs e)
		{
			// Keeps the time of day from NullableDate: if it holds 14:30:15 and a new day is
			// picked, the result is that day at 14:30:15; with no NullableDate it is midnight, and
			// milliseconds are dropped.
			_selectedDate = new DateTime (e.NewDate.Year, e.NewDate.Month, e.NewDate.Day, NullableDate.HasValue ? NullableDate.Value.Hour : 0, NullableDate.HasValue ? NullableDate.Value.Minute : 0, NullableDate.HasValue ? NullableDate.Value.Second : 0);
			// Date already equals the picked day, so the write-back through NullableDateChanged
			// sets the same day again.
			NullableDate = _selectedDate;
		}
    }
}
