namespace ChimPhySI.View
{
    /// <summary>
    /// Interaction logic for PageAcquisition.xaml
    /// </summary>
    public partial class PageAcquisition : PageView
    {
        public PageAcquisition()
        {
            InitializeComponent();
        }
    }
}
