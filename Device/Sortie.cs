/*
 * Adds the state of a driven output to Device: a target value with bounds, a run toggle
 * (EtatAction) and a second "ajout" toggle with its own label, colour and amount. The setters of
 * Valeur, EtatAction and EtatAjout each call informeCarte with a flag naming what changed.
 * informeCarte then picks a single command suffix and sends it. Feedback reads the board's status
 * words back into EnCours and EnCoursAjout.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Windows;
using System.Windows.Media;

namespace Device {
    public abstract class Sortie : Device {
        public string Label { get; set; }
        public float MinValeur { get; set; }
        public float MaxValeur { get; set; }
        private float _valeur;
        public float ValeurDefaut { get; set; }
        public float IncrementValeur { get; set; }
        /// <summary>
        /// When true, informeCarte sends ":speed:" values instead of ":rpm:" and reports the on/off
        /// state only while stopped.
        /// </summary>
        public bool FlagPWM { get; set; }
        public bool Right { get; set; }
        private bool _etatAjout;
        public string EtatAjoutPropertyName = "EtatAjout";
        private string _labelAjout;
        public string LabelAjoutPropertyName = "LabelAjout";
        public string LabelAjout {
            get {
                return _labelAjout;
            }
            set {
                Set<string>(ref _labelAjout, value, LabelAjoutPropertyName);
            }
        }
        private SolidColorBrush _colorAjout = new SolidColorBrush(Colors.Red);
        public string ColorAjoutPropertyName = "ColorAjout";
        public SolidColorBrush ColorAjout {
            get {
                return _colorAjout;
            }
            set {
                Set<SolidColorBrush>(ref _colorAjout, value, ColorAjoutPropertyName);
            }
        }
        private bool _enCoursAjout;
        public string EnCoursAjoutPropertyName = "EnCoursAjout";
        public bool EnCoursAjout {
            get {
                return _enCoursAjout;
            }
            set {
                Set<bool>(ref _enCoursAjout, value, EnCoursAjoutPropertyName);
            }
        }
        /// <summary>
        /// These setters run informeCarte, so building a Sortie already sends commands with
        /// whatever Cmd is available at that moment.
        /// </summary>
        public Sortie() {
            EtatAction = false;
            EtatAjout = false;
            EnCours = false;
            EnCoursAjout = false;
            MinValeur = 0;
            MaxValeur = 100;
            ValeurDefaut = 50;
            IncrementValeur = 5;
            Right = true;
        }
        public string ValeurPropertyName = "Valeur";
        /// <summary>
        /// Setting 0 first stops the device, which sends its own off command, and then the value
        /// command is sent. With FlagPWM false, a Stepper at 12.5 sends Cmd plus ":rpm:12.5".
        /// </summary>
        public float Valeur {
            get {
                return _valeur;
            }
            set {
                Set<float>(ref _valeur, value, ValeurPropertyName);
                // arrêt du device si la valeur est 0;
                if (_valeur == 0)
                    EtatAction = false;
                informeCarte(false, false, true, false);
            }
        }
        private float _ajout = 1;
        public string AjoutPropertyName = "Ajout";
        public float Ajout {
            get {
                return _ajout;
            }
            set {
                Set<float>(ref _ajout, value, AjoutPropertyName);
            }
        }


        /// <summary>
        /// Does not call the Device setter. It refreshes the Stop/GO label and the green/red brush
        /// and informs the board whether turning on or off.
        /// </summary>
        public override bool EtatAction {
            get {
                return _etatAction;
            }
            set {
                _etatAction = value;
                LabelAction = _etatAction ? "Stop" : "GO";
                ColorAction = _etatAction ? new SolidColorBrush(Colors.Green) : new SolidColorBrush(Colors.Red);
                informeCarte(true, false, false, false);
            }
        }
        public bool EtatAjout {
            get {
                return _etatAjout;
            }
            set {
                _etatAjout = value;
                LabelAjout = _etatAjout ? "Stop" : "GO";
                ColorAjout = _etatAjout ? new SolidColorBrush(Colors.Green) : new SolidColorBrush(Colors.Red);
                informeCarte(false, true, false, false);
            }
        }
        public string VisibilityAjoutPropertyName = "VisibilityAjout";
        private Visibility _visibilityAjout = Visibility.Collapsed;
        public Visibility VisibilityAjout {
            get {
                return _visibilityAjout;
            }
            set {
                Set<Visibility>(ref _visibilityAjout, value, VisibilityAjoutPropertyName);
            }
        }
        /// <summary>
        /// Exactly one suffix is chosen. With FlagPWM, a value change or a running device gives
        /// ":speed:V"; otherwise a state change gives ":0", since EtatAction is false on that path.
        /// Without FlagPWM the order is state (":1" or ":0"), then value (":rpm:V"), then ajout
        /// (":TOUR:A" or ":0"). With no flag set, only Cmd is sent.
        /// </summary>
        protected virtual void informeCarte(bool etatAction, bool etatAjout, bool valeur, bool sens) {
            string s = Cmd;
            if (FlagPWM) {
                if (valeur || this.EtatAction)
                    s += ":speed:" + Valeur.ToString();
                else if (etatAction) {
                    s += EtatAction ? ":1" : ":0";
                }
            } else if (etatAction) {
                s += EtatAction ? ":1" : ":0";
            } else if (valeur) {
                s += ":rpm:" + Valeur.ToString();
            } else if (etatAjout) {
                s += EtatAjout ? ":TOUR:" + Ajout.ToString() : ":0";
            }
            // Numbers are formatted in the current culture, so a French "12,5" is sent as "12.5".
            s = s.Replace(',', '.');
            sendToArduino(s);
        }
        public string EnCoursPropertyName = "EnCours";
        private bool _enCours;
        public bool EnCours {
            get {
                return _enCours;
            }
            set {
                Set<bool>(ref _enCours, value, EnCoursPropertyName);
            }
        }
        /// <summary>
        /// Unknown words are ignored, and "STOP" and "DONE" clear both running flags.
        /// </summary>
        public virtual void Feedback(string msg) {
            switch (msg) {
                case "GO":
                    EnCours = true;
                    break;
                case "TOUR":
                    EnCoursAjout = true;
                    break;
                case "STOP":
                case "DONE":
                    EnCours = false;
                    EnCoursAjout = false;
                    break;
            }
        }
    }
}
