/*
 * Holds the result of decoding one reply. TraiteData fills in the type, ID, numeric value and its
 * text, and marks the result DATA or ERROR.
 */
using GalaSoft.MvvmLight;

namespace Device {
    /// <summary>
    /// NONTRAITE is the constructor default and stays until a parser sets DATA or ERROR.
    /// </summary>
    public enum ReponseType { DATA, INFO, ERROR, NONTRAITE }
    public enum DeviceType { MOTOR, POMPE, ANALOG, TEMPERATURE, PRESSION, HUMIDITE, PH, GAMMA, ABSORBANCE, MASSE, FORCE, TENSION, INTENSITE, LUX }
    public class ReponseInfo : ObservableObject {
        public ReponseInfo() {
            DeviceID = "";
            ReponseType = ReponseType.NONTRAITE;
            Info = "";
            DeviceData = DeviceData.NONE;
            Valeur = 0;
            ValeurStr = "";
            ValeurUnite = "";
        }
        public ReponseType ReponseType { get; set; }
        public DeviceType DeviceType { get; set; }
        public DeviceData DeviceData { get; set; }
        public string Info { get; set; }
        public string DeviceID { get; set; }
        public double Valeur { get; set; }
        public string ValeurStr { get; set; }
        public string ValeurUnite { get; set; }
    }
}
