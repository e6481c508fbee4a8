/*
 * Describes a pressure channel that shares the prefix "P" with MPX55000_DP but shows the symbol
 * "P".
 */
namespace Device {
    public class MPX55000_P : Capteur {
        public MPX55000_P() : base() {
            Tag = "P";
            Unite = "hPa";
            _etatAction = true;
            AutoUse = true;
            // The zero button is labelled "Pref" and sends "P:tare" through the base
            // executeDoZero.
            CanDoZero = true;
            ZeroName = "Pref";
        }
        public override DeviceType DeviceType {
            get {
                return DeviceType.PRESSION;
            }
        }
        public override string Name {
            get {
                return "Capteur différentiel de pression";
            }
        }
        public override string Cmd {
            get {
                return "P";
            }
        }
        public override string DeviceSymbol {
            get {
                return "P";
            }
        }
        public override string Formate(double valeur) {
            return valeur.ToString("N2") + " hPa";
        }
        public override string ToolTip {
            get {
                return "Capteur de pression";
            }
        }
    }
}
