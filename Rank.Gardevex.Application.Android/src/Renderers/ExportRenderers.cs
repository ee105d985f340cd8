using Rank.Gardevex.Application.Android;
using Rank.Gardevex.Application.Android.Renderers;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages;
using Xamarin.Forms;

// Each renderer with the control it renders; a control without its own entry takes the renderer of its nearest base.
[assembly: ExportRenderer(typeof(CustomFrame), typeof(CustomFrameRenderer))]
[assembly: ExportRenderer(typeof(Label), typeof(GLabelRenderer))]
[assembly: ExportRenderer(typeof(CustomFontLabel), typeof(CustomFontLabelRenderer))]
[assembly: ExportRenderer(typeof(SwipeControl), typeof(SwipeControlRenderer))]
[assembly: ExportRenderer(typeof(ActivityIndicator), typeof(GActivityIndicatorRenderer))]
[assembly: ExportRenderer(typeof(ProgressBar), typeof(GProgressBarRenderer))]
[assembly: ExportRenderer(typeof(Image), typeof(GImageRenderer))]
[assembly: ExportRenderer(typeof(TableView), typeof(GTableViewRenderer))]
[assembly: ExportRenderer(typeof(Stepper), typeof(GStepperRenderer))]
[assembly: ExportRenderer(typeof(Slider), typeof(GSliderRenderer))]
[assembly: ExportRenderer(typeof(SearchBar), typeof(GSearchBarRenderer))]
[assembly: ExportRenderer(typeof(TabbedPageBase), typeof(TabbedPageBaseRenderer))]
[assembly: ExportRenderer(typeof(ImageControl), typeof(ImageControlRenderer))]
[assembly: ExportRenderer(typeof(FileImageControl), typeof(FileImageControlRenderer))]
[assembly: ExportRenderer(typeof(ListViewControl), typeof(ListViewControlRenderer))]
[assembly: ExportRenderer(typeof(TextBox), typeof(TextBoxRenderer))]
[assembly: ExportRenderer(typeof(WebViewControl), typeof(WebViewControlRenderer))]
[assembly: ExportRenderer(typeof(ScrollViewControl), typeof(ScrollViewControlRenderer))]
[assembly: ExportRenderer(typeof(GardevexNavigationPage), typeof(GardevexNavigationPageRenderer))]
[assembly: ExportRenderer(typeof(RoundedBox), typeof(RoundedBoxRenderer))]
[assembly: ExportRenderer(typeof(CustomDatePicker), typeof(CustomDatePickerRenderer))]
[assembly: ExportRenderer(typeof(SearchBarControl), typeof(SearchBarControlRenderer))]
[assembly: ExportRenderer(typeof(SeparatorLine), typeof(SeparatorRenderer))]
[assembly: ExportRenderer(typeof(SegmentedControl), typeof(SegmentedControlRenderer))]
