/*
 * Models the humidity channel of a BME280 as a Capteur. It fixes the type, labels, unit and
 * command prefix "H"; parsing and sending stay in Device and Capteur.
 */
namespace Device {
    public class BME280_H : Capteur {
        public BME280_H() : base() {
            Tag = "bmeH";
            Unite = "%";
            // Setting the field directly marks the action as on without running the EtatAction
            // setter, so construction sends nothing. AutoUse keeps the false set by Capteur.
            _etatAction = true;
        }
        public override DeviceType DeviceType {
            get {
                return DeviceType.HUMIDITE;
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
                return "H";
            }
        }
        public override string Formate(double valeur) {
            return valeur.ToString("N1") + " %";
        }
        public override string ToolTip {
            get {
                return "Capteur d'humidité BME280";
            }
        }
    }
}
