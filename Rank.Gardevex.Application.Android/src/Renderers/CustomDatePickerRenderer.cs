/*
 * Renders a date picker whose date may be unset, showing either the date in the element's Format
 * or its NullText placeholder. On attach, the element's text colour is applied first, and SetValue
 * then overrides it with grey or a lighter placeholder grey. Later property changes re-run only
 * the matching step, so a TextColor change holds only until the date or the placeholder next
 * changes.
 */
using Android.Content;
using Xamarin.Forms;
using Rank.Gardevex.Application.Android.Renderers;
using Xamarin.Forms.Platform.Android;
using Rank.Gardevex.Application.Core.Controls;

namespace Rank.Gardevex.Application.Android.Renderers
{
	public class CustomDatePickerRenderer : DatePickerRenderer
	{
		public CustomDatePickerRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
		{
			base.OnElementChanged(e);

			var datePicker = (CustomDatePicker)Element;

			// Element is null when the renderer is being detached, and the cast then yields null.
			if(datePicker != null)
			{
				SetTextColor(datePicker);
				SetValue(datePicker);

				Control.SetBackgroundColor(Color.White.ToAndroid());
			}
		}
		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			if (Control == null)
				return;

			var datePicker = (CustomDatePicker)Element;

			if(e.PropertyName == CustomDatePicker.TextColorProperty.PropertyName)
			{
				Control.SetTextColor(datePicker.TextColor.ToAndroid()); 
			}

			if(e.PropertyName == CustomDatePicker.NullableDateProperty.PropertyName)
			{
				SetValue(datePicker);
			}

			if(e.PropertyName == CustomDatePicker.NullTextProperty.PropertyName)
			{
				SetValue(datePicker);
			}
		}
		void SetValue(CustomDatePicker customDatePicker)
		{
			if(customDatePicker.NullableDate.HasValue)
			{
				Control.Text = customDatePicker.NullableDate.Value.ToString(customDatePicker.Format);
				Control.SetTextColor(Color.Gray.ToAndroid());
			}
			else
			{
				// A null NullText shows an empty field.
				Control.Text = customDatePicker.NullText ?? string.Empty ;
				Control.SetTextColor(Color.FromRgb(198, 198, 200).ToAndroid());
			}
		}

		void SetTextColor(CustomDatePicker datePicker)
		{
			Control.SetTextColor(datePicker.TextColor.ToAndroid()); 
		}
	}

}
