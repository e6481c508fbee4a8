/*
 * Describes a type K thermocouple channel with command prefix "TK", shown with one decimal in °C.
 */
namespace Device {
    public class MAX31855 : Capteur {
        public MAX31855() : base() {
            Tag = "TK";
            Unite = "°C";
            // With both flags false it starts off and sends nothing until DoAction turns it on,
            // which sends "TK:1".
            _etatAction = false;
            AutoUse = false;
        }
        public override DeviceType DeviceType {
            get {
                return DeviceType.TEMPERATURE;
            }
        }
        public override string Name {
            get {
                return "Capteur type K";
            }
        }
        public override string Cmd {
            get {
                return "TK";
            }
        }
        public override string DeviceSymbol {
            get {
                return "T";
            }
        }
        public override string Formate(double valeur) {
            return valeur.ToString("N1") + " °C";
        }
        public override string ToolTip {
            get {
                return "Capteur de température : sonde type K";
            }
        }
    }
}
