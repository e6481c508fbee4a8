/*
 * Presents the HX711 reading in grams with two decimals, using the base TraiteData unchanged, so
 * values are stored as received.
 */
namespace Device {
    public class HX711_M : Capteur {
        /// <summary>
        /// With CanDoZero set, the button labelled "Tare" runs the base executeDoZero, which sends
        /// "M:tare".
        /// </summary>
        public HX711_M() : base() {
            Tag = "M";
            Unite = "g";
            _etatAction = true;
            AutoUse = true;
            CanDoZero = true;
            ZeroName = "Tare";
        }
        public override DeviceType DeviceType {
            get {
                return DeviceType.MASSE;
            }
        }
        public override string Name {
            get {
                return "Balance";
            }
        }
        public override string Cmd {
            get {
                return "M";
            }
        }
        public override string DeviceSymbol {
            get {
                return "M";
            }
        }
        public override string Formate(double valeur) {
            return valeur.ToString("N2") + " g";
        }
        public override string ToolTip {
            get {
                return "Balance";
            }
        }
    }
}
