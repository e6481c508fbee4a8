/*
 * Converts readings from an HX711 scale into a force in newtons. It shares Cmd and Tag "M" with
 * HX711_M and supports tare through the base executeDoZero ("M:tare"). It replaces TraiteData so
 * the parsed grams are converted before they are stored and displayed.
 */
using System;
using System.Globalization;

namespace Device {
    public class HX711_F : Capteur {
        public HX711_F() : base() {
            Tag = "M";
            Unite = "N";
            _etatAction = true;
            AutoUse = true;
            CanDoZero = true;
        }
        public override DeviceType DeviceType {
            get {
                return DeviceType.FORCE;
            }
        }
        public override string Name {
            get {
                return "Capteur de force";
            }
        }
        public override string Cmd {
            get {
                return "M";
            }
        }
        public override string DeviceSymbol {
            get {
                return "F";
            }
        }
        public override string Formate(double valeur) {
            return valeur.ToString("N4")+" N";
        }
        public override string ToolTip {
            get {
                return "Balance";
            }
        }

        /// <summary>
        /// Example: "500.0" becomes "500,0" and parses to 500, and 500*9.81/1000 gives 4.905 N.
        /// Unlike the base, ValeurStr holds this converted result rather than the raw text.
        /// Unreadable input gives ERROR, Valeur 0 and LastData "Error".
        /// </summary>
        public override ReponseInfo TraiteData(string data) {
            ReponseInfo reponse = new ReponseInfo { DeviceType = DeviceType, DeviceID = DeviceID };
            // Dots become commas before parsing, read as a French decimal.
            data = data.Replace('.', ',');
            double res = 0;
            if (Double.TryParse(data, NumberStyles.Float, CultureInfo.GetCultureInfo("fr-FR"), out res)) {
                reponse.Valeur = res*9.81/1000; // la valeur donnée par le HX711 est en grammes
                // Formats in the current culture, giving "4.9050" in English or "4,9050" in
                // French, and LastData then appends " N".
                reponse.ValeurStr = reponse.Valeur.ToString("N4");
                reponse.ReponseType = ReponseType.DATA;
                LastData = reponse.ValeurStr + " " + Unite;
            } else {
                reponse.ReponseType = ReponseType.ERROR;
                reponse.Info = "Erreur dans l'interprétation de : " + data;
                reponse.Valeur = 0;
                reponse.ValeurStr = "Error";
                LastData = "Error";
            }
            return reponse;
        }
    }
}
