using ChimPhySI.ViewModel;
using System.Windows.Controls;

namespace ChimPhySI.View
{
    /// <summary>
    /// Base of the page views: tells the page's view model when it is shown and hidden.
    /// </summary>
    public class PageView : UserControl
    {
        public PageView()
        {
            Loaded += (s, e) => (DataContext as PageBaseViewModel)?.OnLoaded();
            Unloaded += (s, e) => (DataContext as PageBaseViewModel)?.OnUnLoaded();
        }
    }
}
