namespace ChimPhySI.View
{
    /// <summary>
    /// Interaction logic for PageReglages.xaml
    /// </summary>
    public partial class PageReglages : PageView
    {
        public PageReglages()
        {
            InitializeComponent();
        }
    }
}
