/*
 * Configures a Sortie as a percentage output from 0 to 100, starting at 50.
 */
namespace Device {
    public class Hacheur : Sortie {
        public Hacheur() {
            MaxValeur = 100;
            Label = "Pourcentage Vmax : ";
            Valeur = ValeurDefaut;
        }
    }
}
