using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;

namespace ChimPhySI.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            // The provider must be set before any property below is read. GetInstance without a
            // key returns one shared instance, so every binding to a page uses the same view
            // model.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<PageConnexionViewModel>();
            SimpleIoc.Default.Register<PageCommunicationViewModel>();
            SimpleIoc.Default.Register<PageSauvegardeViewModel>();
            SimpleIoc.Default.Register<PageReglagesViewModel>();
            SimpleIoc.Default.Register<PageAcquisitionViewModel>();
            SimpleIoc.Default.Register<PageModuleViewModel>();
        }

        /// <summary>
        /// Gets the Main property.
        /// </summary>
        public MainViewModel Main => ServiceLocator.Current.GetInstance<MainViewModel>();
        public PageConnexionViewModel PageConnexionViewModel => ServiceLocator.Current.GetInstance<PageConnexionViewModel>();
       
        public PageCommunicationViewModel PageCommunicationViewModel => ServiceLocator.Current.GetInstance<PageCommunicationViewModel>();

        public PageSauvegardeViewModel PageSauvegardeViewModel => ServiceLocator.Current.GetInstance<PageSauvegardeViewModel>();
        public PageReglagesViewModel PageReglagesViewModel => ServiceLocator.Current.GetInstance<PageReglagesViewModel>();

        public PageAcquisitionViewModel PageAcquisitionViewModel => ServiceLocator.Current.GetInstance<PageAcquisitionViewModel>();
        public PageModuleViewModel PageModuleViewModel => ServiceLocator.Current.GetInstance<PageModuleViewModel>();


        /// <summary>
        /// Cleans up all the resources.
        /// </summary>
        public static void Cleanup()
        {
        }
    }
}
