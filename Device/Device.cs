/*
 * Defines the shared base for every sensor and output. Each Device turns user actions into short
 * text commands such as "T:1" and broadcasts them through the MvvmLight default messenger to the
 * connection page. It also turns raw text replies into a ReponseInfo. Bindable properties raise
 * change notifications for the UI, and DrawCurveY and DrawCurveYY also notify the acquisition
 * page. Subclasses supply Cmd, DeviceType and formatting, and Sortie replaces EtatAction so that
 * it sends on both states.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Globalization;
using System.Windows.Input;
using System.Windows.Media;

namespace Device {
    /// <summary>
    /// Only MICROLITRE_PAR_TOUR produces text in PrepareMessage(Reglage); MICROSTEPS gives an empty
    /// string.
    /// </summary>
    public enum Reglage { MICROLITRE_PAR_TOUR, MICROSTEPS };
    public enum DeviceData { NONE, FEEDBACK, STOP, POSITION, NBPAS, NBPAS_DONE, NBTOUR, VOLUME, GO, DONE, BREAK, REVERSE, ONE_DONE }
    public abstract class Device : ObservableObject {
        public virtual DeviceType DeviceType { get; }
        public virtual string DeviceSymbol { get; }   // chaine préfixant la valeur de sortie : p., T., ...
        public virtual string DeviceID { get; set; }
        public virtual string Name { get; set; }
        public string Tag { get; set; }           // Abrégé pour stocker les val dans un fichier du style : T32.33Q21.1 ...
        public string Unite { get; set; }

        private string _lastData = "";
        public string LastDataPropertyName = "LastData";
        public string LastData {
            get { return _lastData; }
            set { Set(ref _lastData, value, LastDataPropertyName); }
        }
        public virtual string ToolTip { get; }
        public bool Afficher { get; set; }

        public virtual string Cmd { get; set; }
        public bool CanDoZero { get; set; }
        public string ZeroName { get; set; }

        /// <summary>
        /// Subclass constructors run after this one and overwrite these defaults. _etatAction is
        /// assigned as a field, so no command is sent while constructing.
        /// </summary>
        public Device() {
            Tag = "?";
            Unite = "";
            Afficher = true;
            DeviceID = "";
            Cmd = "";
            _etatAction = false;
            this.CanDoZero = false;
            ZeroName = "Zéro";
            executeDoActionImpl = new RelayCommand(executeDoAction, false);
            executeDoZeroImpl = new RelayCommand(executeDoZero, false);
        }
        // affichage sur le graphe
        private bool _drawCurveY = true;
        public string DrawCurveYPropertyName = "DrawCurveY";
        /// <summary>
        /// The message goes out on every set, even when the value is unchanged, so the acquisition
        /// page receives DeviceDrawY or DeviceNotDrawY each time. Capteur.Use drives this setter.
        /// </summary>
        public bool DrawCurveY {
            get {
                return _drawCurveY;
            }
            set {
                Set<bool>(ref _drawCurveY, value, DrawCurveYPropertyName);
                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.GenericMessage<MessageDevice>(new MessageDevice(CIBLE.Device, CIBLE.PageAcquisition, _drawCurveY ? ACTION.DeviceDrawY : ACTION.DeviceNotDrawY, this)));
            }
        }
        private bool _drawCurveYY = false;
        public string DrawCurveYYPropertyName = "DrawCurveYY";
        /// <summary>
        /// Same pattern for the second curve, which starts hidden while DrawCurveY starts shown.
        /// </summary>
        public bool DrawCurveYY {
            get {
                return _drawCurveYY;
            }
            set {
                Set<bool>(ref _drawCurveYY, value, DrawCurveYYPropertyName);
                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.GenericMessage<MessageDevice>(new MessageDevice(CIBLE.Device, CIBLE.PageAcquisition, _drawCurveYY ? ACTION.DeviceDrawYY : ACTION.DeviceNotDrawYY, this)));
            }
        }

        // Action : bouton START / STOP pour les sorties, On ou Off pour un capteur
        private string _labelAction;
        public string LabelActionPropertyName = "LabelAction";
        public string LabelAction {
            get {
                return _labelAction;
            }
            set {
                Set<string>(ref _labelAction, value, LabelActionPropertyName);
            }
        }

        private SolidColorBrush _colorAction = new SolidColorBrush(Colors.Red);
        public string ColorActionPropertyName = "ColorAction";
        public SolidColorBrush ColorAction {
            get {
                return _colorAction;
            }
            set {
                Set<SolidColorBrush>(ref _colorAction, value, ColorActionPropertyName);
            }
        }
        private RelayCommand executeDoActionImpl;
        public ICommand DoAction {
            get {
                return this.executeDoActionImpl;
            }
        }
        /// <summary>
        /// Flips EtatAction. Here the setter sends Command() only when the new state is on, so
        /// turning off sends nothing, while Sortie's override sends either state. Capteur extends
        /// this to also flip Use.
        /// </summary>
        public virtual void executeDoAction() {
            EtatAction = !EtatAction;
        }

        private RelayCommand executeDoZeroImpl;
        public ICommand DoZero {
            get {
                return this.executeDoZeroImpl;
            }
        }

        /// <summary>
        /// Builds Cmd plus ":tare", so HX711_M with Cmd "M" sends "M:tare". TSL2591_A overrides
        /// this.
        /// </summary>
        public virtual void executeDoZero() {
            sendToArduino(Cmd + ":tare");
        }

        /// <summary>
        /// Protected so subclass constructors can preset the state without the setter's send.
        /// </summary>
        protected bool _etatAction;
        public string EtatActionPropertyName = "EtatAction";
        /// <summary>
        /// Raises no change notification. On true it sends Command(), for example "P:1" for a
        /// sensor whose Cmd is "P".
        /// </summary>
        public virtual bool EtatAction {
            get {
                return _etatAction;
            }
            set {
                _etatAction = value;
                if (_etatAction)
                    sendToArduino(Command());
            }
        }
        /// <summary>
        /// The Message carries DeviceID, ACTION.Envoyer, source CIBLE.Device and destination
        /// CIBLE.PageConnexion. Delivery depends on whoever registered for
        /// GenericMessage&lt;Message&gt;.
        /// </summary>
        protected void sendToArduino(string msg) {
            // on envoie un message à la cible 'Device' = le reseau de capteurs/devices
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.GenericMessage<Message>(new Message(DeviceID, ACTION.Envoyer, CIBLE.Device, CIBLE.PageConnexion, msg)));
        }
        /// <summary>
        /// Appends ":1" or ":0" to Cmd, so Cmd "TK" gives "TK:1" by default.
        /// </summary>
        public virtual string Command(bool on = true) {
            return Cmd + (on ? ":1" : ":0");
        }
        /// <summary>
        /// Example: "21.5" becomes "21,5", parses to 21.5, and gives ValeurStr "21,5" and LastData
        /// "21,5 °C" for a DS18B20. Text that fr-FR cannot read gives ERROR, Valeur 0 and LastData
        /// "Error"; this covers empty input and "1,013.2", which becomes "1,013,2".
        /// </summary>
        public virtual ReponseInfo TraiteData(string data) {
            ReponseInfo reponse = new ReponseInfo { DeviceType = this.DeviceType, DeviceID = this.DeviceID };
            // Dots become commas, read as a French decimal; ValeurStr keeps the comma form.
            data = data.Replace('.',',');
            double res = 0;
            if (Double.TryParse(data, NumberStyles.Float, CultureInfo.GetCultureInfo("fr-FR"), out res)) {
                reponse.Valeur = res;
                reponse.ValeurStr = data;
                reponse.ReponseType = ReponseType.DATA;
                LastData =  data + " " + Unite;
            } else {
                reponse.ReponseType = ReponseType.ERROR;
                reponse.Info = "Erreur dans l'interprétation de : " + data;
                reponse.Valeur = 0;
                reponse.ValeurStr = "Error";
                LastData = "Error";
            }
            return reponse;
        }
        /// <summary>
        /// Uses the current culture with no unit; sensor subclasses override it.
        /// </summary>
        public virtual String Formate(double valeur) {
            return valeur.ToString();
        }
        /// <summary>
        /// Maps five actions to codes, and any other Action returns "". DELAI formats with the
        /// current culture and then swaps commas for dots, so 2.5 under fr-FR gives "2,5" and then
        /// "D2.5".
        /// </summary>
        public virtual String PrepareMessage(Action action, double valeur = 0) {
            string s = "";
            switch (action) {
                case Action.GO:
                    s = "GO";
                    break;
                case Action.STOP:
                    s = "S";
                    break;
                case Action.ONE:
                    s = "ONE";
                    break;
                case Action.RESET:
                    s = "Z";
                    break;
                case Action.DELAI:
                    s = "D" + valeur.ToString().Replace(",", ".");
                    break;
            }
            return s;
        }
        /// <summary>
        /// The cast truncates toward zero, so 12.9 gives "M12".
        /// </summary>
        public virtual String PrepareMessage(Reglage reglage, double valeur = 0) {
            string s = "";
            if (reglage == Reglage.MICROLITRE_PAR_TOUR)
                s = "M" + ((int)valeur).ToString();
            return s;
        }
    }
}
