namespace ChimPhySI.View
{
    /// <summary>
    /// Interaction logic for PageModule.xaml
    /// </summary>
    public partial class PageModule : PageView
    {
        public PageModule()
        {
            InitializeComponent();
        }
    }
}
