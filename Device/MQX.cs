/*
 * Describes an MQx gas sensor as an ANALOG channel in "ua". It is queried with the prefix "MQX",
 * shown with two decimals, and starts on and marked for automatic use.
 */
namespace Device {
    public class MQX : Capteur {
        public MQX() : base() {
            Tag = "MQx";
            Unite = "ua";
            _etatAction = true;
            AutoUse = true;
        }
        public override DeviceType DeviceType {
            get {
                return DeviceType.ANALOG;
            }
        }
        public override string Name {
            get {
                return "MQx";
            }
        }
        public override string Cmd {
            get {
                return "MQX";
            }
        }
        public override string DeviceSymbol {
            get {
                return "MQx";
            }
        }
        public override string Formate(double valeur) {
            return valeur.ToString("N2")+" ua";
        }
        public override string ToolTip {
            get {
                return "Capteur de gaz";
            }
        }
    }
}
