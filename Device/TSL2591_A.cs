/*
 * Reads absorbance from the TSL2591 light sensor. It uses the "LUX" prefix like TSL2591_LUX and
 * shows three decimals with an empty unit.
 */
namespace Device {
    public class TSL2591_A : Capteur {
        public TSL2591_A() : base() {
            Tag = "A";
            Unite = "";
            AutoUse = true;
            CanDoZero = true;
        }
        public override DeviceType DeviceType {
            get {
                return DeviceType.ABSORBANCE;
            }
        }
        public override string Name {
            get {
                return "Capteur intensité lumineuse";
            }
        }
        public override string DeviceSymbol {
            get {
                return "A";
            }
        }
        public override string Cmd {
            get {
                return "LUX";
            }
        }
        public override string Formate(double valeur) {
            return valeur.ToString("N3");
        }
        public override string ToolTip {
            get {
                return "Capteur colorimètre";
            }
        }
        /// <summary>
        /// Sends "tare:LUX", with the words in the opposite order from the base form "LUX:tare".
        /// </summary>
        public override void executeDoZero() {
            sendToArduino("tare:LUX");
        }
    }
}
