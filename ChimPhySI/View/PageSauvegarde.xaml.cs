namespace ChimPhySI.View
{
    /// <summary>
    /// Interaction logic for PageSauvegarde.xaml
    /// </summary>
    public partial class PageSauvegarde : PageView
    {
        public PageSauvegarde()
        {
            InitializeComponent();
        }
    }
}
