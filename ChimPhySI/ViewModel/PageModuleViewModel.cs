/*
 * Flags the module page as active while its view is loaded: ModuleActif turns true in OnLoaded and
 * false in OnUnLoaded, for bindings to follow.
 */
using Device;
namespace ChimPhySI.ViewModel
{
    public class PageModuleViewModel : PageBaseViewModel
    {
        private bool _moduleActif = false;
        public string ModuleActifPropertyName = "ModuleActif";

        public PageModuleViewModel() : base(CIBLE.PageModule)
        {

        }

        public override void OnUnLoaded()
        {
            ModuleActif = false;
        }

        /// <summary>
        /// Does not call the base version, so dateStarted is not recorded.
        /// </summary>
        public override void OnLoaded()
        {
            ModuleActif = true;
        }

        public bool ModuleActif
        {
            get
            {
                return _moduleActif;
            }
            set
            {
                Set(ref _moduleActif, value);
            }
        }
    }
}
