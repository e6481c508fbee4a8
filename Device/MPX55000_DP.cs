/*
 * Describes a differential pressure channel with command prefix "P" and symbol "deltaP". It starts
 * on with automatic use and, unlike MPX55000_P, leaves CanDoZero false.
 */
namespace Device {
    public class MPX55000_DP : Capteur {
        public MPX55000_DP() : base() {
            Tag = "dP";
            Unite = "hPa";
            _etatAction = true;
            AutoUse = true;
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
                return "deltaP";
            }
        }
        /// <summary>
        /// Two decimals with group separators, so 1013.256 gives "1,013.26 hPa" in English.
        /// </summary>
        public override string Formate(double valeur) {
            return valeur.ToString("N2") +" hPa";
        }
        public override string ToolTip {
            get {
                return "Capteur différentiel de pression";
            }
        }
    }
}
