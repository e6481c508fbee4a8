/*
 * Describes a DS18B20 temperature probe. Its command prefix, tag and symbol are all "T", and it is
 * marked both on and for automatic use from construction.
 */
namespace Device {
    public class DS18B20 : Capteur {
        public DS18B20() : base() {
            Unite = "°C";
            Tag = "T";
            _etatAction = true;  // pour pouvoir allumer Use dès le démarrage : action DoAction appelle Command puis Use
            AutoUse = true;
        }
        public override DeviceType DeviceType {
            get {
                return DeviceType.TEMPERATURE;
            }
        }
        public override string DeviceSymbol {
            get {
                return "T";
            }
        }
        public override string Name {
            get {
                return "Capteur DS18B20";
            }
        }
        public override string Cmd {
            get {
                return "T";
            }
        }
        public override string ToolTip {
            get {
                return "Capteur de température DS18B20";
            }
        }
        /// <summary>
        /// Two decimals in the current culture, so 21.456 gives "21.46 °C" in English and "21,46
        /// °C" in French.
        /// </summary>
        public override string Formate(double valeur) {
            return valeur.ToString("N2")+" °C";
        }
    }
}
