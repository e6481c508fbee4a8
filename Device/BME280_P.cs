/*
 * Models the pressure channel of a BME280 as a Capteur. It reuses the prefix "H", so Command()
 * gives "H:1", and it starts with the action on.
 */
namespace Device {
    public class BME280_P : Capteur {
        public BME280_P() : base() {
            Tag = "bmeP";
            Unite = "hPa";
            _etatAction = true;
        }
        public override DeviceType DeviceType {
            get {
                return DeviceType.PRESSION;
            }
        }
        public override string Name {
            get {
                return "Capteur BME280";
            }
        }
        public override string DeviceSymbol {
            get {
                return "P";
            }
        }
        public override string Cmd {
            get {
                return "H";
            }
        }
        /// <summary>
        /// "N1" rounds to one decimal and adds group separators in the current culture, so 1013.25
        /// gives "1,013.3 hPa" in English.
        /// </summary>
        public override string Formate(double valeur) {
            return valeur.ToString("N1") + " hPa";
        }
        public override string ToolTip {
            get {
                return "Capteur de pression BME280";
            }
        }
    }
}
