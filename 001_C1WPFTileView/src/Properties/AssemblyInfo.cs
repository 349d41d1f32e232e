using System.Windows;

// The default styles of C1TileView and C1TileViewItem are in Themes/generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
