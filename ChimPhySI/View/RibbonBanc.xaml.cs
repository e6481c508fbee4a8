/*
 * Code-behind for a Syncfusion ribbon tab whose content is defined in XAML; the constructor only
 * loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using Syncfusion.Windows.Tools.Controls;

namespace ChimPhySI.View
{
    /// <summary>
    /// Interaction logic for RibbonBanc.xaml
    /// </summary>
    public partial class RibbonBanc : RibbonTab
    {
        public RibbonBanc()
        {
            InitializeComponent();
        }
    }
}
