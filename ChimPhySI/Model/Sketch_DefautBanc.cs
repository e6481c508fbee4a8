/*
 * Holds the settings and button state of a motorised bench, turns the settings into one "BANC:"
 * command for the board, and converts the board's turn counts into a distance in millimetres. When
 * job runs with GO or CONTINUE, it builds the command from XMax, MMParMin, DistanceParTour,
 * FlagCompression, FlagCycle, NbCycle and Delai, sends it, and then waits on tcsStepD. Only
 * ParseInputData completes that source, on an INFO frame reporting M1 DONE, and job then sends
 * "M1:0". DATA frames carrying TOUR set XValue using the same DistanceParTour. The four movement
 * commands change only button text, colour and the FlagCanUse* properties, and none of them sends
 * anything to the board.
 */
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;

namespace ChimPhySI.Model
{
    /// <summary>
    /// Bench-mode sketch. X is the distance travelled in mm, computed from the motor turn count the
    /// board reports and DistanceParTour.
    /// </summary>
    public class Sketch_DefautBanc: Sketch
    {
        public Sketch_DefautBanc() : base("Banc", "Distance")
        {
            XLabel = "D (mm)";
            // XMax starts at 50 mm. It is also the travel length that job divides by
            // DistanceParTour to get the turn count it sends.
            XMax = 50;
        }

        /// <summary>
        /// Completed by ParseInputData when the board reports "M1:DONE". job awaits it before
        /// sending "M1:0".
        /// </summary>
        TaskCompletionSource<bool> tcsStepD;
        TaskCompletionSource<bool> tcsStepM;
        CancellationTokenSource cts;

        public ICommand Ajouter
        {
            get
            {
                return executeAjouterImpl;
            }
        }
        
        /// <summary>
        /// Executing this runs executeZero, which sends a fixed tare request.
        /// </summary>
        public ICommand Zero
        {
            get
            {
                return executeZeroImpl;
            }
        }

        /// <summary>
        /// Executing this runs executeButeeAvant, which toggles the front-stop button between its
        /// idle and Stop states.
        /// </summary>
        public ICommand ButeeAvant
        {
            get
            {
                return executeButeeAvantImpl;
            }

        }
        public ICommand ButeeArriere
        {
            get
            {
                return executeButeeArriereImpl;
            }

        }

        public ICommand Avant
        {
            get
            {
                return executeAvantImpl;
            }
        }

        public ICommand Arriere
        {
            get
            {
                return executeArriereImpl;
            }
        }

        /// <summary>
        /// Each is created without a CanExecute delegate, so MvvmLight reports every command as
        /// always executable. Which moves may start is published separately through the FlagCanUse*
        /// properties.
        /// </summary>
        RelayCommand executeAjouterImpl;
        RelayCommand executeZeroImpl;
        RelayCommand executeButeeAvantImpl;
        RelayCommand executeButeeArriereImpl;
        RelayCommand executeAvantImpl;
        RelayCommand executeArriereImpl;
        /// <summary>
        /// Builds the command objects the public ICommand properties return. Those properties
        /// return null until this has run.
        /// </summary>
        protected override void initCommands()
        {
            executeAjouterImpl = new RelayCommand(executeAjouter);
            executeZeroImpl = new RelayCommand(executeZero);

            executeButeeAvantImpl = new RelayCommand(executeButeeAvant);
            executeButeeArriereImpl = new RelayCommand(executeButeeArriere);
            executeAvantImpl = new RelayCommand(executeAvant);
            executeArriereImpl = new RelayCommand(executeArriere);
        }

        /// <summary>
        /// Backing fields for FlagCycle, FlagCompression and FlagAfficherForce, whose properties
        /// are declared in the parameters region below. All three start false, so by default job
        /// sends L for the direction and 0 cycles.
        /// </summary>
        bool _flagCycle;
        bool _flagCompression;
        bool _flagAfficherForce;

        #region Mesure par délai
        bool _flagDelaiMesure;
        public const string FlagDelaiMesurePropertyName = "FlagDelaiMesure";
        public bool FlagDelaiMesure
        {
            get { return _flagDelaiMesure; }
            set { Set(ref _flagDelaiMesure, value, FlagDelaiMesurePropertyName); }
        }
        #endregion

        #region Mesure par distance
        bool _flagDistanceMesure;
        public const string FlagDistanceMesurePropertyName = "FlagDistanceMesure";
        public bool FlagDistanceMesure
        {
            get { return _flagDistanceMesure; }
            set { Set(ref _flagDistanceMesure, value, FlagDistanceMesurePropertyName); }
        }
        #endregion

        #region Boutons de déplacement
        public const string BtnButeeAvantColorPropertyName = "BtnButeeAvantColor";
        public const string BtnButeeArriereColorPropertyName = "BtnButeeArriereColor";
        public const string BtnAvantColorPropertyName = "BtnAvantColor";
        public const string BtnArriereColorPropertyName = "BtnArriereColor";
        public const string BtnButeeAvantTxtPropertyName = "BtnButeeAvantTxt";
        public const string BtnButeeArriereTxtPropertyName = "BtnButeeArriereTxt";
        public const string BtnAvantTxtPropertyName = "BtnAvantTxt";
        public const string BtnArriereTxtPropertyName = "BtnArriereTxt";
        public const string FlagCanUseButeeAvantPropertyName = "FlagCanUseButeeAvant";
        public const string FlagCanUseButeeArrierePropertyName = "FlagCanUseButeeArriere";
        public const string FlagCanUseAvantPropertyName = "FlagCanUseAvant";
        public const string FlagCanUseArrierePropertyName = "FlagCanUseArriere";
        public const string FlagCanUseDeplacementLibrePropertyName = "FlagCanUseDeplacementLibre";
        /// <summary>
        /// One running flag per move. Each execute method reads its own flag before flipping it, so
        /// the flag holds what the next click of that button will do. The flags do not check one
        /// another. Two moves are kept from running together only because the other buttons are
        /// disabled while one runs.
        /// </summary>
        private bool flagUseButeeAvant = false;
        private bool flagUseButeeArriere = false;
        private bool flagUseAvant = false;
        private bool flagUseArriere = false;
        /// <summary>
        /// All four brushes start white. The execute methods assign a new green brush when a move
        /// starts and a new white one when it stops, and they never modify the brush already shown.
        /// </summary>
        SolidColorBrush _btnButeeAvantColor = new SolidColorBrush(Colors.White);
        public SolidColorBrush BtnButeeAvantColor
        {
            get { return _btnButeeAvantColor; }
            set { Set(ref _btnButeeAvantColor, value, BtnButeeAvantColorPropertyName); }
        }
        SolidColorBrush _btnButeeArriereColor = new SolidColorBrush(Colors.White);
        public SolidColorBrush BtnButeeArriereColor
        {
            get { return _btnButeeArriereColor; }
            set { Set(ref _btnButeeArriereColor, value, BtnButeeArriereColorPropertyName); }
        }
        SolidColorBrush _btnAvantColor = new SolidColorBrush(Colors.White);
        public SolidColorBrush BtnAvantColor
        {
            get { return _btnAvantColor; }
            set { Set(ref _btnAvantColor, value, BtnAvantColorPropertyName); }
        }
        SolidColorBrush _btnArriereColor = new SolidColorBrush(Colors.White);
        public SolidColorBrush BtnArriereColor
        {
            get { return _btnArriereColor; }
            set { Set(ref _btnArriereColor, value, BtnArriereColorPropertyName); }
        }
        /// <summary>
        /// Idle captions. Both front buttons read "Avant" and both rear buttons read "Arriere".
        /// Each caption is swapped for "Stop" while its move runs and restored to the same word
        /// afterwards.
        /// </summary>
        string _btnButeeAvantTxt = "Avant";
        public string BtnButeeAvantTxt
        {
            get { return _btnButeeAvantTxt; }
            set { Set(ref _btnButeeAvantTxt, value, BtnButeeAvantTxtPropertyName); }
        }
        string _btnButeeArriereTxt = "Arriere";
        public string BtnButeeArriereTxt
        {
            get { return _btnButeeArriereTxt; }
            set { Set(ref _btnButeeArriereTxt, value, BtnButeeArriereTxtPropertyName); }
        }
        string _btnAvantTxt = "Avant";
        public string BtnAvantTxt
        {
            get { return _btnAvantTxt; }
            set { Set(ref _btnAvantTxt, value, BtnAvantTxtPropertyName); }
        }
        string _btnArriereTxt = "Arriere";
        public string BtnArriereTxt
        {
            get { return _btnArriereTxt; }
            set { Set(ref _btnArriereTxt, value, BtnArriereTxtPropertyName); }
        }
        #endregion

        #region Paramètres du banc
        /// <summary>
        /// Millimetres per motor turn, used in both directions. job divides XMax and MMParMin by
        /// it, and ParseInputData multiplies reported turns by it. Changing it therefore rescales
        /// both the commands sent and the distances plotted. A value of 0 makes the divisions in
        /// job give infinity.
        /// </summary>
        double _distanceParTour = 0.8;
        public string DistanceParTourPropertyName = "DistanceParTour";
        public double DistanceParTour
        {
            get { return _distanceParTour; }
            set { Set(ref _distanceParTour, value, DistanceParTourPropertyName); }
        }

        /// <summary>
        /// Travel speed in mm per minute. job sends it as turns per minute, not in mm.
        /// </summary>
        double _mmParMin = 100;
        public string MMParMinPropertyName = "MMParMin";
        public double MMParMin
        {
            get { return _mmParMin; }
            set { Set(ref _mmParMin, value, MMParMinPropertyName); }
        }

        double _deplacement = 10;
        public string DeplacementPropertyName = "Deplacement";
        public double Deplacement
        {
            get { return _deplacement; }
            set { Set(ref _deplacement, value, DeplacementPropertyName); }
        }

        double _longueur = 50;
        public string LongueurPropertyName = "Longueur";
        public double Longueur
        {
            get { return _longueur; }
            set { Set(ref _longueur, value, LongueurPropertyName); }
        }

        double _deplacementLibre = 10;
        public string DeplacementLibrePropertyName = "DeplacementLibre";

        public double DeplacementLibre
        {
            get { return _deplacementLibre; }
            set { Set(ref _deplacementLibre, value, DeplacementLibrePropertyName); }
        }

        public string FlagCyclePropertyName = "FlagCycle";
        public bool FlagCycle
        {
            get { return _flagCycle; }
            set { Set(ref _flagCycle, value, FlagCyclePropertyName); }
        }

        int _nbCycle = 1;
        public string NbCyclePropertyName = "NbCycle";

        public int NbCycle
        {
            get { return _nbCycle; }
            set { Set(ref _nbCycle, value, NbCyclePropertyName); }
        }

        /// <summary>
        /// Sets the direction letter in the command: R when true, L when false.
        /// </summary>
        public string FlagCompressionPropertyName = "FlagCompression";
        public bool FlagCompression
        {
            get { return _flagCompression; }
            set { Set(ref _flagCompression, value, FlagCompressionPropertyName); }
        }

        double _delai = 1;
        public string DelaiPropertyName = "Delai";

        public double Delai
        {
            get { return _delai; }
            set { Set(ref _delai, value, DelaiPropertyName); }
        }

        public string FlagAfficherForcePropertyName = "FlagAfficherForce";
        public bool FlagAfficherForce
        {
            get { return _flagAfficherForce; }
            set { Set(ref _flagAfficherForce, value, FlagAfficherForcePropertyName); }
        }

        bool _flagBancTraction = true;
        public string FlagBancTractionPropertyName = "FlagBancTraction";
        public bool FlagBancTraction
        {
            get { return _flagBancTraction; }
            set { Set(ref _flagBancTraction, value, FlagBancTractionPropertyName); }
        }

        double _distance = 10;
        public string DistancePropertyName = "Distance";
        public double Distance
        {
            get { return _distance; }
            set { Set(ref _distance, value, DistancePropertyName); }
        }


        /// <summary>
        /// All five FlagCanUse* values start true, so every movement control is enabled before any
        /// move. updateFlagDeplacement always rewrites all five together.
        /// </summary>
        bool _flagCanUseButeeAvant = true;

        public bool FlagCanUseButeeAvant
        {
            get { return _flagCanUseButeeAvant; }
            set { Set(ref _flagCanUseButeeAvant, value, FlagCanUseButeeAvantPropertyName); }
        }

        bool _flagCanUseButeeArriere = true;
        public bool FlagCanUseButeeArriere
        {
            get { return _flagCanUseButeeArriere; }
            set { Set(ref _flagCanUseButeeArriere, value, FlagCanUseButeeArrierePropertyName); }
        }

        bool _flagCanUseAvant = true;
        public bool FlagCanUseAvant
        {
            get { return _flagCanUseAvant; }
            set { Set(ref _flagCanUseAvant, value, FlagCanUseAvantPropertyName); }
        }

        bool _flagCanUseArriere = true;
        public bool FlagCanUseArriere
        {
            get { return _flagCanUseArriere; }
            set { Set(ref _flagCanUseArriere, value, FlagCanUseArrierePropertyName); }
        }

        bool _flagCanUseDeplacementLibre = true;

        public bool FlagCanUseDeplacementLibre
        {
            get { return _flagCanUseDeplacementLibre; }
            set { Set(ref _flagCanUseDeplacementLibre, value, FlagCanUseDeplacementLibrePropertyName); }
        }



        #endregion

        #region pageBCommandes
        private async void executeAjouter()
        {
        }

        /// <summary>
        /// Sends the request and returns at once. Nothing here waits for, or checks, a reply from
        /// the board.
        /// </summary>
        private void executeZero()
        {
            sendMessage("tare:pageB");
        }
        #endregion
        #region Banc
        /// <summary>
        /// Every parameter defaults to true, so calling with no arguments re-enables all movement
        /// controls after a move is stopped.
        /// </summary>
        private void updateFlagDeplacement(bool buteeAvant = true, bool buteeArriere = true, bool avant = true, bool arriere = true, bool libre = true)
        {
            FlagCanUseButeeAvant = buteeAvant;
            FlagCanUseButeeArriere = buteeArriere;
            FlagCanUseAvant = avant;
            FlagCanUseArriere = arriere;
            FlagCanUseDeplacementLibre = libre;
        }
        /// <summary>
        /// Toggles between start and stop. While this move runs, only its own button stays enabled,
        /// so the same button can stop it and no other move can start.
        /// </summary>
        private void executeButeeAvant()
        {
            // flagUseButeeAvant still holds the state from before the click. It is flipped only
            // after the UI has been updated.
            if (!flagUseButeeAvant)
            {
                BtnButeeAvantTxt = "Stop";
                BtnButeeAvantColor = new SolidColorBrush(Colors.Green);
                // Every other move, free movement included, is disabled. Only this button can be
                // used until it is clicked again.
                updateFlagDeplacement(true, false, false, false, false);
            }
            else
            {
                BtnButeeAvantTxt = "Avant";
                BtnButeeAvantColor = new SolidColorBrush(Colors.White);
                // Called with no arguments, so all five FlagCanUse* values return to true, not to
                // whatever they were before the move.
                updateFlagDeplacement();
            }
            flagUseButeeAvant = !flagUseButeeAvant;
        }
        /// <summary>
        /// Same toggle pattern as executeButeeAvant, for the rear button.
        /// </summary>
        private void executeButeeArriere()
        {
            if (!flagUseButeeArriere)
            {
                BtnButeeArriereTxt = "Stop";
                BtnButeeArriereColor = new SolidColorBrush(Colors.Green);
                updateFlagDeplacement(false, true, false, false, false);
            }
            else
            {
                BtnButeeArriereTxt = "Arriere";
                BtnButeeArriereColor = new SolidColorBrush(Colors.White);
                updateFlagDeplacement();
            }
            flagUseButeeArriere = !flagUseButeeArriere;
        }

        /// <summary>
        /// Same toggle pattern, for the forward move.
        /// </summary>
        private void executeAvant()
        {
            if (!flagUseAvant)
            {
                BtnAvantTxt = "Stop";
                BtnAvantColor = new SolidColorBrush(Colors.Green);
                updateFlagDeplacement(false, false, true, false, false);
            }
            else
            {
                BtnAvantTxt = "Avant";
                BtnAvantColor = new SolidColorBrush(Colors.White);
                updateFlagDeplacement();
            }
            flagUseAvant = !flagUseAvant;
        }

        /// <summary>
        /// Same toggle pattern, for the backward move.
        /// </summary>
        private void executeArriere()
        {
            if (!flagUseArriere)
            {
                BtnArriereTxt = "Stop";
                BtnArriereColor = new SolidColorBrush(Colors.Green);
                updateFlagDeplacement(false, false, false, true, false);
            }
            else
            {
                BtnArriereTxt = "Arriere";
                BtnArriereColor = new SolidColorBrush(Colors.White);
                updateFlagDeplacement();
            }
            flagUseArriere = !flagUseArriere;
        }
        #endregion
        /// <summary>
        /// Builds "BANC:turns:speed:R|L:cycles:delayMs" and then waits for the motor-done report.
        /// GO and CONTINUE currently send the same command.
        /// </summary>
        protected override async void job(TACHE tache)
        {
            // With the defaults (XMax 50, DistanceParTour 0.8, MMParMin 100, no compression, no
            // cycling, Delai 1) the finished command reads "BANC:62.5:125:L:0:1000". The fields
            // are separated by ':', so no field may contain a colon.
            string command = "BANC:";
            switch (tache)
            {
                case TACHE.GO:
                    // The travel length is sent as motor turns. With XMax 50 mm and 0.8 mm per
                    // turn, this gives 62.5 turns.
                    command += (XMax / DistanceParTour).ToString().Replace(',', '.') + ":";
                    // The speed is sent as turns per minute: 100 mm/min over 0.8 mm per turn gives
                    // 125.
                    command += (MMParMin / DistanceParTour).ToString().Replace(',', '.') + ":";
                    command += (FlagCompression ? "R" : "L") + ":"; //compression
                    // 0 cycles is sent when cycling is off, so NbCycle is ignored in that case.
                    command += (FlagCycle ? NbCycle.ToString() : "0") + ":"; //NbCycle ou 0
                    // Delai is in seconds and is sent in milliseconds, for example 1 s gives
                    // "1000". The comma is replaced so that a French-culture decimal separator is
                    // still read as a point.
                    command += (1000f * Delai).ToString().Replace(",", ".");

                    sendMessage(command);

                    // A new source is created for each run, so a source completed by an earlier
                    // run cannot end this wait early.
                    tcsStepD = new TaskCompletionSource<bool>();
                    // Execution stops here until ParseInputData sees "M1:DONE". If that report
                    // never arrives, "M1:0" is never sent.
                    await tcsStepD.Task;
                    sendMessage("M1:0");
                    break;
                // The command is rebuilt from the current property values, so parameters changed
                // since the last run take effect here.
                case TACHE.CONTINUE:
                    command += (XMax / DistanceParTour).ToString().Replace(',', '.') + ":";
                    command += (MMParMin / DistanceParTour).ToString().Replace(',', '.') + ":";
                    command += (FlagCompression ? "R" : "L") + ":"; //compression
                    command += (FlagCycle ? NbCycle.ToString() : "0") + ":"; //NbCycle ou 0
                    command += (1000f * Delai).ToString().Replace(",", ".");

                    sendMessage(command);

                    tcsStepD = new TaskCompletionSource<bool>();
                    await tcsStepD.Task;
                    sendMessage("M1:0");
                    break;
                // Other TACHE values, such as STOP, send nothing from this method.
                default:
                    break;
            }
        }

        /// <summary>
        /// Expects ':'-separated frames with the kind of frame in the second field. A frame with
        /// fewer fields throws IndexOutOfRangeException.
        /// </summary>
        public override void ParseInputData(string data)
        {
            // A frame such as "a:INFO:M1:DONE" splits into four fields. The first field is never
            // read.
            string[] vars = data.Split(':');
            switch (vars[1])
            {
                case "INFO":
                    // && stops at vars[2]. An INFO frame with only three fields therefore throws
                    // only when its third field is "M1".
                    if (vars[2] == "M1" && vars[3] == "DONE")
                    {
                        // With ?., a DONE report that arrives before any run has created tcsStepD
                        // does nothing. TrySetResult does not throw when the source is already
                        // completed, so repeated DONE frames are ignored.
                        tcsStepD?.TrySetResult(true);
                    }
                    break;
                case "DATA":
                    // DATA frames hold name/value pairs starting at index 2. An odd trailing name
                    // with no value would throw on vars[i+1].
                    for (int i = 2; i < vars.Length; i += 2)
                    {
                        // Pairs whose name is not TOUR are stepped over together with their value,
                        // so unknown names do not shift the pairing.
                        switch (vars[i])
                        {
                            case "TOUR":
                                // The point is turned into a comma, read as a French decimal.
                                // If parsing fails, nbTour is 0 and XValue becomes 0.
                                Double.TryParse(vars[i+1].Replace('.', ','), NumberStyles.Float, CultureInfo.GetCultureInfo("fr-FR"), out double nbTour);
                                // Abs keeps the distance positive whatever the direction of
                                // rotation, for example -12.5 turns gives 10 mm.
                                XValue = Math.Abs(nbTour * DistanceParTour);
                                // Leaves the loop over pairs untouched. If a frame holds several
                                // TOUR pairs, the last one decides XValue.
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

    }
}
