/*
 * Models the temperature channel of a BME280 under the shared prefix "H", with the symbol "T" and
 * one decimal in °C.
 */
namespace Device {
    public class BME280_T : Capteur {
        public BME280_T() : base() {
            Tag = "bmeT";
            Unite = "°C";
            // Unlike the humidity and pressure channels, only AutoUse is set here, so _etatAction
            // keeps the false set by Device.
            AutoUse = true;
        }
        public override DeviceType DeviceType {
            get {
                return DeviceType.TEMPERATURE;
            }
        }
        public override string Name {
            get {
                return "Capteur BME280";
            }
        }
        public override string Cmd {
            get {
                return "H";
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
                return "Capteur de température BME280";
            }
        }
    }
}
