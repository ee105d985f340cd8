// Stand-in for Xamarin.Forms.Platform.Android's renderers (the 2015 API: parameterless constructors on
// Forms.Context): the renderer base classes, each renderer 004 derives from with the native control it makes,
// the cell renderer, the renderer lookup, and the colour, context and image helpers. A renderer is a native
// view group; setting its element raises OnElementChanged and forwards the element's property changes.
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android
{
	public static class Platform
	{
		static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

		public static IVisualElementRenderer GetRenderer(VisualElement bindable)
		{
			return (IVisualElementRenderer)bindable.GetValue(RendererProperty);
		}

		public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value)
		{
			bindable.SetValue(RendererProperty, value);
		}
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; private set; }

		public TElement NewElement { get; private set; }
	}

	public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
	{
		public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement)
		{
		}
	}

	public interface IVisualElementRenderer : IRegisterable, IDisposable
	{
		VisualElement Element { get; }

		AViewGroup ViewGroup { get; }

		void SetElement(VisualElement element);
	}

	public static class RendererFactory
	{
		public static IVisualElementRenderer GetRenderer(VisualElement view)
		{
			// A type with no registered renderer gives null here, unlike Xamarin.Forms, which
			// falls back to a default renderer.
			var renderer = Internals.Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(view);
			renderer?.SetElement(view);
			return renderer;
		}
	}

	public class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
	{
		protected VisualElementRenderer() : base(Forms.Context)
		{
		}

		public TElement Element { get; private set; }

		/// <summary>
		/// Nothing in this stub reads it; in Xamarin.Forms it decides whether renderers are made
		/// for the element's children.
		/// </summary>
		protected bool AutoPackage { get; set; } = true;

		VisualElement IVisualElementRenderer.Element
		{
			get { return Element; }
		}

		AViewGroup IVisualElementRenderer.ViewGroup
		{
			get { return this; }
		}

		void IVisualElementRenderer.SetElement(VisualElement element)
		{
			SetElement((TElement)element);
		}

		public void SetElement(TElement element)
		{
			var oldElement = Element;
			if (oldElement != null)
				oldElement.PropertyChanged -= OnElementPropertyChanged;
			Element = element;
			if (element != null)
				element.PropertyChanged += OnElementPropertyChanged;
			OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
		{
		}

		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Empty here, so child views are never positioned; the Xamarin.Forms renderer lays out its
		/// children in this override.
		/// </summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
		}
	}

	public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
	{
		public TNativeView Control { get; private set; }

		protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
		{
			if (Control == null && e.NewElement != null)
			{
				var control = CreateNativeControl();
				if (control != null)
					SetNativeControl(control);
			}
			base.OnElementChanged(e);
		}

		protected virtual TNativeView CreateNativeControl()
		{
			return null;
		}

		protected void SetNativeControl(TNativeView control)
		{
			Control = control;
			RemoveAllViews();
			AddView(control);
		}
	}

	public class ViewRenderer : ViewRenderer<View, AView>
	{
	}

	public class LabelRenderer : ViewRenderer<Label, TextView>
	{
		protected override TextView CreateNativeControl()
		{
			return new TextView(Context);
		}
	}

	public class EntryRenderer : ViewRenderer<Entry, EditText>
	{
		protected override EditText CreateNativeControl()
		{
			return new EditText(Context);
		}
	}

	public class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
	{
		protected override EditText CreateNativeControl()
		{
			return new EditText(Context);
		}
	}

	public class ImageRenderer : ViewRenderer<Image, ImageView>
	{
		protected override ImageView CreateNativeControl()
		{
			return new ImageView(Context);
		}
	}

	public class ActivityIndicatorRenderer : ViewRenderer<ActivityIndicator, global::Android.Widget.ProgressBar>
	{
		protected override global::Android.Widget.ProgressBar CreateNativeControl()
		{
			return new global::Android.Widget.ProgressBar(Context);
		}
	}

	public class ProgressBarRenderer : ViewRenderer<ProgressBar, global::Android.Widget.ProgressBar>
	{
		protected override global::Android.Widget.ProgressBar CreateNativeControl()
		{
			return new global::Android.Widget.ProgressBar(Context);
		}
	}

	public class SliderRenderer : ViewRenderer<Slider, SeekBar>
	{
		protected override SeekBar CreateNativeControl()
		{
			return new SeekBar(Context);
		}
	}

	public class StepperRenderer : ViewRenderer<Stepper, LinearLayout>
	{
		protected override LinearLayout CreateNativeControl()
		{
			return new LinearLayout(Context);
		}
	}

	public class SearchBarRenderer : ViewRenderer<SearchBar, SearchView>
	{
		protected override SearchView CreateNativeControl()
		{
			return new SearchView(Context);
		}
	}

	public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
	{
		protected override global::Android.Widget.ListView CreateNativeControl()
		{
			return new global::Android.Widget.ListView(Context);
		}
	}

	public class TableViewRenderer : ViewRenderer<TableView, global::Android.Widget.ListView>
	{
		protected override global::Android.Widget.ListView CreateNativeControl()
		{
			return new global::Android.Widget.ListView(Context);
		}
	}

	/// <summary>
	/// Loads its element's Source into the native web view when it is made and when Source changes: an address
	/// by LoadUrl, HTML as the page's content.
	/// </summary>
	public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>, IWebViewDelegate
	{
		protected override global::Android.Webkit.WebView CreateNativeControl()
		{
			return new global::Android.Webkit.WebView(Context);
		}

		protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
		{
			base.OnElementChanged(e);
			e.NewElement?.Source?.Load(this);
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == WebView.SourceProperty.PropertyName)
				Element.Source?.Load(this);
		}

		public void LoadHtml(string html, string baseUrl)
		{
			Control.LoadDataWithBaseURL(baseUrl ?? "file:///android_asset/", html, "text/html", "UTF-8", null);
		}

		public void LoadUrl(string url)
		{
			Control.LoadUrl(url);
		}
	}

	public class FrameRenderer : VisualElementRenderer<Frame>
	{
	}

	public class BoxRenderer : VisualElementRenderer<BoxView>
	{
	}

	public class TabbedRenderer : VisualElementRenderer<TabbedPage>
	{
	}

	public class NavigationRenderer : VisualElementRenderer<NavigationPage>
	{
		/// <summary>
		/// Each of these completes at once with true and changes no displayed page, where the
		/// Xamarin.Forms renderer swaps the page's native view.
		/// </summary>
		protected virtual Task<bool> OnPushAsync(Page view, bool animated)
		{
			return Task.FromResult(true);
		}

		protected virtual Task<bool> OnPopViewAsync(Page page, bool animated)
		{
			return Task.FromResult(true);
		}

		protected virtual Task<bool> OnPopToRootAsync(Page page, bool animated)
		{
			return Task.FromResult(true);
		}
	}

	public class ScrollViewRenderer : global::Android.Widget.ScrollView, IVisualElementRenderer
	{
		public ScrollViewRenderer() : base(Forms.Context)
		{
		}

		public VisualElement Element { get; private set; }

		public AViewGroup ViewGroup
		{
			get { return this; }
		}

		public void SetElement(VisualElement element)
		{
			var oldElement = Element;
			Element = element;
			OnElementChanged(new VisualElementChangedEventArgs(oldElement, element));
		}

		protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
		{
		}
	}

	public class CellRenderer : IRegisterable
	{
		public AView GetCell(Cell item, AView convertView, AViewGroup parent, Context context)
		{
			return GetCellCore(item, convertView, parent, context);
		}

		/// <summary>
		/// Gives null here, where Xamarin.Forms builds a native view for the cell.
		/// </summary>
		protected virtual AView GetCellCore(Cell item, AView convertView, AViewGroup parent, Context context)
		{
			return null;
		}
	}

	public interface IImageSourceHandler : IRegisterable
	{
		Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken));
	}

	public sealed class ImageLoaderSourceHandler : IImageSourceHandler
	{
		/// <summary>
		/// Always gives a null bitmap whatever the source, where Xamarin.Forms fetches and decodes
		/// the image.
		/// </summary>
		public Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
		{
			return Task.FromResult<Bitmap>(null);
		}
	}

	public static class ColorExtensions
	{
		public static global::Android.Graphics.Color ToAndroid(this Color self)
		{
			return global::Android.Graphics.Color.Argb((int)(self.A * 255), (int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255));
		}
	}

	public static class ContextExtensions
	{
		/// <summary>
		/// Does nothing here; Xamarin.Forms hides the soft keyboard for the view.
		/// </summary>
		public static void HideKeyboard(this Context self, AView view)
		{
		}
	}
}
