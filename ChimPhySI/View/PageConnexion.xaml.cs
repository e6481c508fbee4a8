namespace ChimPhySI.View
{
    /// <summary>
    /// Interaction logic for PageConnexion.xaml
    /// </summary>
    public partial class PageConnexion : PageView
    {
        public PageConnexion()
        {
            InitializeComponent();
        }
    }
}
