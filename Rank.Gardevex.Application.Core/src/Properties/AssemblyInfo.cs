using Xamarin.Forms.Xaml;

// The XAML is compiled at build time, so a wrong element or property name fails the build.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
