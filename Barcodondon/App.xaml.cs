/*
 * Makes the generic sans-serif font the default for every Window by overriding the default value
 * of Window's Style property once at startup, before any window is created.
 */
using System.Windows;
using System.Windows.Media;

namespace Barcodondon
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            FontFamily appfont = new FontFamily("sans-serif");
            Style sty = new Style(typeof(Window));
            sty.Setters.Add(new Setter(Window.FontFamilyProperty, appfont));
            Window.StyleProperty.OverrideMetadata(typeof(Window), new FrameworkPropertyMetadata(sty));
        }
    }
}
