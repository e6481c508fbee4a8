/*
 * Reads light intensity from a TSL2591 under the prefix "LUX", tag "Lux" and symbol "I".
 */
namespace Device {
    public class TSL2591_LUX : Capteur {
        public TSL2591_LUX() : base() {
            Tag = "Lux";
            Unite = "ua";
            AutoUse = true;
        }
        public override DeviceType DeviceType {
            get {
                return DeviceType.LUX;
            }
        }
        public override string Name {
            get {
                return "Capteur lumière";
            }
        }
        public override string Cmd {
            get {
                return "LUX";
            }
        }
        public override string DeviceSymbol {
            get {
                return "I";
            }
        }
        /// <summary>
        /// "N0" rounds to whole units with group separators, so 1234.6 gives "1,235" in English.
        /// </summary>
        public override string Formate(double valeur) {
            return valeur.ToString("N0");
        }
        public override string ToolTip {
            get {
                return "Capteur d'intensité lumineuse TSL2591";
            }
        }
    }
}
