using GalaSoft.MvvmLight;

namespace ChimPhySI.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// The <see cref="ModuleEnCours" /> property's name.
        /// </summary>
        public const string ModuleEnCoursPropertyName = "ModuleEnCours";

        private int _moduleEnCours = 0;

        /// <summary>
        /// Initializes a new instance of the MainViewModel class.
        /// </summary>
        public MainViewModel()
        {
        }

        public const string UseAcquisitionPropertyName = "UseAcquisition";
 
        private bool _useAcquisition = false;

        /// <summary>
        /// Index of the module currently shown; module 0 is the only one that turns acquisition on.
        /// </summary>
        public int ModuleEnCours
        {
            get
            {
                return _moduleEnCours;
            }
            set
            {
                Set<int>(ref _moduleEnCours, value);
                // Runs after Set, so every assignment re-derives UseAcquisition, even when the
                // index did not change: 0 gives true, any other value gives false.
                UseAcquisition = value == 0;
            }
        }

        /// <summary>
        /// Bound state derived from ModuleEnCours; setting it directly is overwritten at the next
        /// module change.
        /// </summary>
        public bool UseAcquisition
        {
            get
            {
                return _useAcquisition;
            }
            set
            {
                Set<bool>(ref _useAcquisition, value);
            }
        }
    }
}
