namespace Arduino
{
    /// <summary>
    /// Reply strings the board returns for AT commands.
    /// </summary>
    public static class AT_RESPONSE
    {
        public const string OK = "OK";
        public const string OK_Set = "OK+Set";
        public const string OK_Get = "OK+Get";
        public const string OK_DiscS = "OK+DISCS";
        public const string OK_DiscOK = "OK+DISCSOK+DIS0";
        public const string OK_DiscE = "OK+DISCE";
        public const string OK_CONNA = "OK+CONNA";
    }

    /// <summary>
    /// Identifiants des commandes possibles
    /// </summary>
    public static class Commande
    {
        public const string BTMODE = "BTMODE";
        /// <summary>
        /// BTMODE with value 0, in the "command:value" form built by ArduinoCarte.Send.
        /// </summary>
        public const string BTMODE_LIBRE = "BTMODE:0";

        public const string GO = "GO";
        /// <summary>
        /// STOP and ONE keep the single letters of the legacy set, unlike most commands here.
        /// </summary>
        public const string STOP = "S";

        public const string ONE = "O";
        public const string ONE_FEEDBACK = "O_FB";

        public const string INFO = "Info";

        public const string RESET = "RESET";
        public const string MICROLITRE_PAR_TOUR = "MULPT";
        public const string MICROSTEPS = "MUSTEPS";
        public const string TOUR_PAR_MINUTE = "RPM";
        public const string PAS_PAR_MINUTE = "PPM";
        public const string MICROLITRE_PAR_MINUTE = "MULPM";
        public const string GO_PAS = "GO_PAS";
        public const string GO_MICROLITRE = "GO_MUL";
        public const string GO_MICROLITRE_PAR_MINUTE = "GO_MULPM";



    }

    /// <summary>
    /// Identifiant de données
    /// </summary>
    public static class Data
    {
        public const string Time = "TIME";
        public const string NBPAS = "NBPAS";
        public const string NBPAS_DONE = "NBPAS_DONE";
        public const string NBTOUR = "NBTOUR";
        public const string VOLUME = "VOLUME";
    }

    /// <summary>
    /// Format des données en retour
    /// </summary>
    public enum DataFormat
    {
        /// <summary>
        /// Each line has a fixed size.
        /// </summary>
        FORMAT_ONE_LINE, // taille d'une ligne fixe
        /// <summary>
        /// Data is wrapped between a BEGIN token and an END token.
        /// </summary>
        FORMAT_BEGIN_END, // Encapsulation entre deux tokens BEGIN et END
        FORMAT_JP,
    }

    /// <summary>
    /// identifiant des messages envoyé
    /// </summary>
    public static class Echange
    {
        /// <summary>
        /// Keywords that open a message sent by the board.
        /// </summary>
        public const string Carte = "CARTE"; // ID de la carte arduino
        public const string Data = "DATA";
        public const string Info = "INFO";
        public const string Begin = "BEGIN"; // Début du démarrage
        public const string End = "END"; // Fin du démarrage
        public const string AT = "AT";
        public const string Message = "MESSAGE"; // indique que c'est un message à afficher à l'utilisateur
        public const string Init = "INIT";
    }

    /// <summary>
    /// Identifiants des Informations
    /// </summary>
    public static class Info
    {
        /// <summary>
        /// Info keys; GO and STOP here are the reply words, distinct from the Commande codes sent.
        /// </summary>
        public const string Alias = "ALIAS"; // Alias de la Carte
        public const string Name = "NAME"; // Nom de la Carte
        public const string Device = "CAPTEUR"; // Type de Capteur
        public const string BT = "BT"; // Adresse MAC du BT
        public const string GO = "GO"; // Début de la commande
        public const string STOP = "STOP"; // Arret de la commande
        public const string ONE_DONE = "ONE_DONE";
    }

}
