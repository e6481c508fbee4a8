/*
 * Sets up a percentage output from 0 to 100 that starts at 50.
 */
namespace Device {
    public class PWM : Sortie {
        public PWM() {
            MaxValeur = 100;
            Label = "Pourcentage Vmax : ";
            Valeur = ValeurDefaut;
        }
    }
}
