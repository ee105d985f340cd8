/*
 * Hosts a native segmented view for the shared segmented control. It copies every relevant element
 * property onto that view, once at creation and again on each property change.
 */
using System;
using System.ComponentModel;
using Android.Views;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms.Platform.Android;
using Rank.Gardevex.Application.Android.Renderers;

namespace Rank.Gardevex.Application.Android.Renderers
{
	public class SegmentedControlRenderer : ViewRenderer<Core.Controls.SegmentedControl, SegmentedControlDroidView>
	{
		SegmentedControlDroidView _segmentedControlDroidView;

		public SegmentedControlRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Core.Controls.SegmentedControl> e) {
			// Once the native view exists, later element changes return here without rebinding or
			// calling the base method.
			if (_segmentedControlDroidView != null)
			{
				return;
			}

			_segmentedControlDroidView = new SegmentedControlDroidView(Context);

			// Any property change, not only the ones copied below, reruns the full copy.
			Element.PropertyChanged += OnPropertyChanged;
			SetNativeControl(_segmentedControlDroidView);
			SetProperties();

			base.OnElementChanged(e);
			ObjectDisposer.SubscribeElement(this, e.NewElement);
			AutomationRenderer.Render(e.NewElement, base.Control);
		}

		void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			SetProperties();
		}

		void SetProperties()
		{

			// The copy is skipped when the renderer, the control or the native view no longer has
			// a live Java object behind it.
			if (Handle == IntPtr.Zero ||
				Control == null ||
				_segmentedControlDroidView == null ||
				_segmentedControlDroidView.Handle == IntPtr.Zero ||
				Control.Handle == IntPtr.Zero)
			{
				return;
			}

			_segmentedControlDroidView.BackgroundColor = Element.BackgroundColor.ToAndroid();
			_segmentedControlDroidView.TextSize = Element.TextSize;
			_segmentedControlDroidView.IndicatorColor = Theme.Current.Primary.ToAndroid();
			_segmentedControlDroidView.ForeColor = Element.ForeColor.ToAndroid();
			// Buttons are built and styled from the values above.
			_segmentedControlDroidView.Segments = Element.Segments;
			// This is set after Segments so the index applies to the segment list just assigned.
			_segmentedControlDroidView.SelectedSegmentIndex = Element.SelectedSegmentIndex;

			_segmentedControlDroidView.Invalidate();
		}
	}
}
