using GalaSoft.MvvmLight.Threading;
using System.Windows;

namespace ChimPhySI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The board's lines are handed to the UI thread through DispatcherHelper.
        /// </summary>
        static App()
        {
            DispatcherHelper.Initialize();
        }
    }
}
