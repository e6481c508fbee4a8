/*
 * Holds the older protocol's identifiers as string constants, grouped by role: command letters
 * (with nested groups for general, motor and pump commands), data keys, exchange types, info keys
 * and motor actions. Command codes are mostly single letters, while the other groups use
 * upper-case words.
 */
namespace Arduino
{
    /// <summary>
    /// Identifiants des commandes possibles
    /// </summary>
    public static class OldCommandes
    {
        /// <summary>
        /// ID is lower-case "i" and INFO is upper-case "I". They stay distinct only under
        /// case-sensitive comparison.
        /// </summary>
        public const string ID = "i";

        public const string GO = "G";
        public const string STOP = "S";

        public const string ONE = "O";
        public const string INFO = "I";
        public const string FICHIER = "F";
        public const string DELAI = "D";
        public const string RS232 = "R";
        public const string RELAI = "W";
        public const string PH = "P";
        public const string CONDUCTIVITE = "K";
        public const string GROVE_TH = "H";

        /// <summary>
        /// Calibration codes pair a lower-case letter with a digit. "p0" and "k0" both end in the
        /// reset digit.
        /// </summary>
        public const string ETALON_PH_RESET = "p0";
        public const string ETALON_PH_4 = "p4";
        public const string ETALON_PH_7 = "p7";

        public const string ETALON_CONDUCTIVITE_RESET = "k0";
        public const string ETALON_CONDUCTIVITE_SEC = "k1";
        /// <summary>
        /// This bare "k" is the prefix of "k0" and "k1", so a StartsWith test on it matches all
        /// three.
        /// </summary>
        public const string ETALON_CONDUCTIVITE = "k";
        public const string ETALON_CONDUCTIVITE_REQUEST_T = "l0";
        public const string ETALON_CONDUCTIVITE_REQUEST_K = "c0";

        
        public const string U = "U";
        /// <summary>
        /// II and IU hold the same letter "J".
        /// </summary>
        public const string II = "J";
        public const string IU = "J";

        //Moteur
        public const string RPM = "w";
        /// <summary>
        /// AVANCE and MASSE share the letter "M".
        /// </summary>
        public const string AVANCE = "M";
        public const string CONTINU = "C";
        public const string VIDANGE = "V";
        public const string TEST = "Z";
        public const string PARAMETER_DS = "t";
        public const string TITRAGE = "T";

        public const string MOTOR = "A";

        public const string NOIR = "N"; // Commandes du spectre
        public const string BLANC = "B";
        public const string MASSE = "M";


        /// <summary>
        /// General.STOP has the same value "S" as the top-level STOP.
        /// </summary>
        public static class General
        {
            public const string STOP = "S";
        }
        

        /// <summary>
        /// These letters already have other meanings at top level: "U" is U, "T" is TITRAGE, "R" is
        /// RS232. Only the nested class name tells them apart.
        /// </summary>
        public static class Moteur
        {
            public const string UP = "U";

            public const string DEPLACEMENT = "X";
            public const string DELTA = "x";
            public const string RUPTURE = "R";
            public const string CYCLE = "Y";
            public const string TRACTION = "T";
        }

        

        /// <summary>
        /// "V" is also VIDANGE, "R" also RS232 and Moteur.RUPTURE, and "F" also FICHIER.
        /// </summary>
        public static class Pompe
        {
            public const string AJOUT = "V";
            public const string RPM = "R";
            public const string DEBIT = "F";
        }
    }

    /// <summary>
    /// Identifiants des données possibles
    /// </summary>
    public static class OldData
    {
        /// <summary>
        /// Most keys are upper-case words. Conductivite "G" and T_DS "T" are single letters, and
        /// tms_i, tms_f, i_mA and i_V are lower or mixed case.
        /// </summary>
        public const string PH = "PH";
        public const string Conductivite = "G";
        public const string Etalon = "ETALON";


        public const string Tms_i = "tms_i";
        public const string Tms_f = "tms_f";
        public const string TH_T = "TH_T";
        public const string TH_H = "TH_H";
        public const string T_DS = "T";

        public const string U1 = "U1";
        public const string U2 = "U2";
        public const string U34 = "U34";
        public const string I_mA = "i_mA";
        public const string I_V = "i_V";

        /* Commande Actionneurs*/
        public const string RS232 = "RS232";

        /*Spectre*/
        public const string Noir = "NOIR";
        public const string Blanc = "BLANC";
        public const string Spectre = "SPECTRE";
        public const string Pas = "PAS";
        public const string Masse = "MASSE";
        public const string PositionPas = "POSPAS";
    }

    /// <summary>
    /// Identifiant des échanges
    /// </summary>
    public static class OldEchange
    {
        /// <summary>
        /// Info and Data have the same values as Echange.Info and Echange.Data in the newer
        /// protocol.
        /// </summary>
        public const string Device = "DEVICE"; // ID de la carte arduino
        public const string Name = "NAME"; // Nom de la carte arduino
        public const string Info = "INFO";
        public const string Data = "DATA";
        public const string Action = "ACTION";
        public const string Erreur = "ERROR";
        public const string Param = "PARAM";
        public const string ATCommand = "AT";
        public const string BTCommand = "BT";
        public const string Ping = "PING";
    }

    /// <summary>
    /// Identifiants des Informations
    /// </summary>
    public static class OldInfo
    {
        /// <summary>
        /// NbPas and NbTour carry the same strings as Data.NBPAS and Data.NBTOUR.
        /// </summary>
        public const string One = "ONE";
        public const string Titrage = "TITRAGE";
        public const string Done = "DONE";
        public const string Pas = "PAS";
        public const string NbPas = "NBPAS";
        public const string NbTour = "NBTOUR";
    }

    /// <summary>
    /// Identifiants des actions sur le moteur
    /// </summary>
    public static class OldAction
    {
        /// <summary>
        /// "PAS" is also the value of OldInfo.Pas and OldData.Pas.
        /// </summary>
        public const string Pas = "PAS";
        public const string OneTour = "ONETOUR";
    }

}
