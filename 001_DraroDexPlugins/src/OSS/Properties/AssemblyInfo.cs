using System.Windows;

// The plug-in's default control styles (Themes/Generic.xaml) live in this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
