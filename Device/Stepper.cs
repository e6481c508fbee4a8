/*
 * Drives a stepper output that defaults to 10 turns per minute within 0 to 50 and shows the ajout
 * controls. DoAjouter toggles EtatAjout, so Sortie sends Cmd plus ":TOUR:" and the Ajout amount (1
 * by default), or ":0" when stopping.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows;
using System.Windows.Input;

namespace Device {
    /// <summary>
    /// Device.PrepareMessage maps only GO, STOP, ONE, RESET and DELAI; the other values produce an
    /// empty string there.
    /// </summary>
    public enum Action { GO, STOP, DELAI, ONE, RESET, TOUR_PAR_MINUTE, PAS_PAR_MINUTE, MICROLITRE_PAR_MINUTE, NB_PAS, NB_MICROLITRE, DIRECTION_HAUT , DIRECTION_BAS, MM_PAR_MINUTE, DISTANCE_MM };
    public class Stepper : Sortie {
        public Stepper() {
            ValeurDefaut = 10;
            MaxValeur = 50;
            Label = "Tour(s) par minute : ";
            Valeur = ValeurDefaut;
            executeDoAjouterImpl = new RelayCommand(executeDoAjouter, false);
            VisibilityAjout = Visibility.Visible;
        }
        public string IRunPropertyName = "IRun";
        private float _irun;
        public float IRun {
            get {
                return _irun;
            }
            set {
                Set<float>(ref _irun, value, IRunPropertyName);
            }
        }
        private RelayCommand executeDoAjouterImpl;
        public ICommand DoAjouter {
            get {
                return this.executeDoAjouterImpl;
            }
        }
        public void executeDoAjouter() {
            EtatAjout = !EtatAjout;
        }
    }
}
