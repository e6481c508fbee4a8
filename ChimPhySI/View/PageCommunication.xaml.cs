namespace ChimPhySI.View
{
    /// <summary>
    /// Interaction logic for PageCommunication.xaml
    /// </summary>
    public partial class PageCommunication : PageView
    {
        public PageCommunication()
        {
            InitializeComponent();
        }
    }
}
