// Stand-in for the Syncfusion WPF ribbon controls, which need a paid licence key and which no
// registry here serves: only the two classes that RibbonBanc.xaml uses, as plain WPF controls.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Tools.Controls")]

namespace Syncfusion.Windows.Tools.Controls
{
    /// <summary>
    /// A ribbon tab: a plain tab item.
    /// </summary>
    public class RibbonTab : TabItem
    {
    }

    /// <summary>
    /// A ribbon bar: a plain items control holding the controls written inside it.
    /// </summary>
    public class RibbonBar : ItemsControl
    {
    }
}
