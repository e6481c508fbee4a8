using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;

namespace Device {
    /// <summary>
    /// Sensor: the action button toggles both EtatAction and Use.
    /// </summary>
    public class Capteur : Device {
        public Capteur() {
            AutoUse = false;
        }
        /// <summary>
        /// The base flip runs first, so when it turns on, "&lt;Cmd&gt;:1" is sent, and then Use
        /// sends it again.
        /// </summary>
        public override void executeDoAction() {
            base.executeDoAction();
            Use = !Use;
        }
        private bool _use = false;
        public string UsePropertyName = "Use";
        public bool Use {
            get {
                return _use;
            }
            // Turning Use on sends "<Cmd>:1" as well, and the curve visibility follows Use in both
            // directions.
            set {
                Set<bool>(ref _use, value, UsePropertyName);
                if (_use)
                    sendToArduino(Command());
                DrawCurveY = _use;
            }
        }
        // une Device est capable de se mettre toute seule à Use :
        // par exemple : le DS18B20 est sur l'arduino est s'initialise tout seul, son statut doit donc devenir Use à true automatiquement
        // a contrario une balance est à use=false : il faut déclencher la mesure par un appel à Command
        public bool AutoUse { get; set; }
    }
}
