/*
 * Drives the settings page: its commands send short colon-separated text commands through the
 * inherited sendMessage, and traiteMessageData reads colon-separated replies to unlock the next
 * step. The scale calibration runs in steps: initialise, send the reference mass, adjust with plus
 * or minus, then memorise. The replies move CanUseStep2, CanUseStep3 and MemInfo along the way.
 * The turn command disables itself until an M1 DONE reply arrives. Setting IndexGain or
 * IndexIntegration sends the matching LUX command at once.
 */
using Arduino;
using Device;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
namespace ChimPhySI.ViewModel
{ 
        public class PageReglagesViewModel : PageBaseViewModel
        {
        #region Propriétés liées à la page
        private RelayCommand executeBalanceInitialiserImpl;
        private RelayCommand executeBalanceCalibrationImpl;
        private RelayCommand executeBalanceMemoriserImpl;
        private RelayCommand executeBalanceMoinsImpl;
        private RelayCommand executeBalancePlusImpl;
        private RelayCommand executeDoNbToursImpl;
        /// <summary>
        /// Reference mass for calibration; only its whole part is sent, see
        /// executeBalanceCalibration.
        /// </summary>
        private double _balanceMasse = 100;
        public string BalanceMassePropertyName = "BalanceMasse";
        private double _balanceResultat = 100;
        public string BalanceResultatPropertyName = "BalanceResultat";
        private bool _canUseStep2 = false;
        public string CanUseStep2PropertyName = "CanUseStep2";
        private bool _canUseStep3 = false;
        public string CanUseStep3PropertyName = "CanUseStep3";
        private bool _canUseStep4 = false;
        public string CanUseStep4PropertyName = "CanUseStep4";
        private bool _memInfo = false;
        public string MemInfoPropertyName = "MemInfo";
        private int _indexGain = 0;
        public const string IndexGainPropertyName = "IndexGain";
        /// <summary>
        /// Index 2 maps to an integration time of 300 in IndexIntegration; setting the field here
        /// sends nothing.
        /// </summary>
        private int _indexIntegration = 2;
        public const string IndexIntegrationPropertyName = "IndexIntegration";
        private double _nbTour = 10.0;
        public string NbTourPropertyName = "NbTour";
        private bool _canDoNbTours = true;
        public string CanDoNbToursPropertyName = "CanDoNbTours";
        #endregion

        #region constructeurs
        public PageReglagesViewModel() : base(CIBLE.PageReglages)
        { }
        /// <summary>
        /// Calls the base first so its commands exist too, then builds one RelayCommand per button;
        /// the ICommand properties return these fields, so they are null until this has run.
        /// </summary>
        protected override void initCommands()
        {
            base.initCommands();
            
            executeBalanceInitialiserImpl = new RelayCommand(executeBalanceInitialiser);
            executeBalanceCalibrationImpl = new RelayCommand(executeBalanceCalibration);
            executeBalanceMemoriserImpl = new RelayCommand(executeBalanceMemoriser);
            executeBalanceMoinsImpl = new RelayCommand(executeBalanceMoins);
            executeBalancePlusImpl = new RelayCommand(executeBalancePlus);
            executeDoNbToursImpl = new RelayCommand(executeDoNbTours);
        }

        #endregion
        #region Propriétés
        public ICommand BalanceInitialiser 
        {
            get { return executeBalanceInitialiserImpl; }
        }
        public ICommand BalanceCalibration
        {
            get { return executeBalanceCalibrationImpl; }
        }
        public ICommand BalanceMemoriser
        {
            get { return executeBalanceMemoriserImpl; }
        }
        public ICommand BalanceMoins
        {
            get { return executeBalanceMoinsImpl; }
        }
        public ICommand BalancePlus
        {
            get { return executeBalancePlusImpl; }
        }
        public ICommand DoNbTours
        {
            get { return executeDoNbToursImpl; }
        }


        private void executeBalanceInitialiser()
        {
            // Step one of calibration; the reply carrying STEP1 DONE then sets CanUseStep2.
            // MemInfo is turned on here and only changed again by a STEP3 reply.
            this.sendMessage("", "etalon:pageB:0");
            MemInfo = true;
        }
        private void executeBalanceCalibration()
        {
            // The cast drops the fractional part: a mass of 100.7 is sent as etalon:pageB:100.
            this.sendMessage("", "etalon:pageB:" + ((int)BalanceMasse).ToString());
        }
        private void executeBalanceMemoriser()
        {
            this.sendMessage("", "etalon:pageB:mem");
        }
        private void executeBalanceMoins()
        {
            this.sendMessage("", "etalon:pageB:moins");
        }
        private void executeBalancePlus()
        {
            this.sendMessage("", "etalon:pageB:plus");
        }


        private void executeDoNbTours()
        {
            // Disables the button until the reply INFO M1 DONE restores CanDoNbTours, so the
            // button cannot ask again before that reply.
            CanDoNbTours = false;
            string message = "M1:TOUR:" + NbTour.ToString() + ":20:R";
            // NbTour is formatted with the current culture, so under a French culture 10.5 becomes
            // 10,5; the comma is turned back into a point, giving M1:TOUR:10.5:20:R.
            message = message.Replace(',', '.');
            this.sendMessage("", message);
        }
        #endregion

        #region Traitement des messages reçus
        /// <summary>
        /// Messages other than data lines change nothing on this page.
        /// </summary>
        protected override void traiteMessage(Message message)
        {

        }
        /// <summary>
        /// Les données reçus de l'arduino (Items de 1 pour 1)
        /// </summary>
        /// <param name="inputItem"></param>
        protected override void traiteMessageData(InputItem inputItem)
        {
            // Fields are split on ':'. The first field is never read, the second picks the family
            // (INFO or HX711), and the next ones narrow it down. Lines with fewer than five fields
            // are dropped.
            string[] element = inputItem.Msg.Split(':');
            double temp;

            if(element.Count() >= 5)
            { 
                switch (element[1])
                {
                    case "INFO":
                        switch (element[2])
                        {
                            case "M1":
                                switch (element[3])
                                {
                                    // A line such as ?:INFO:M1:DONE:? ends the wait started by
                                    // executeDoNbTours.
                                    case "DONE":
                                        CanDoNbTours = true;
                                        return;
                                }
                                break;
                        }
                        break;
                    case "HX711":
                        switch (element[2])
                        {
                            case "ETALON":
                                switch (element[3])
                                {
                                    case "STEP1":
                                        switch (element[4])
                                        {  
                                            case "DONE":
                                                // Unlocks step two once the device reports step one,
                                                // started by executeBalanceInitialiser, as done.
                                                CanUseStep2 = true;
                                                break;
                                        }
                                        break;
                                    case "STEP2":
                                        switch (element[4])
                                        {
                                            case "GO":
                                                // The wait cursor stays until an ERROR, OK, PLUS or
                                                // MOINS reply for STEP2 restores the arrow.
                                                this.Cursor = Cursors.Wait;
                                                break;
                                            case "ERROR":
                                                this.Cursor = Cursors.Arrow;
                                                break;
                                            case "ITER":
                                                // ITER lines must carry at least seven fields, as
                                                // the value is read from element[6]. The point
                                                // becomes a comma, read as a French decimal.
                                                // A failed parse leaves temp at 0, so 0 is shown.
                                                double.TryParse(element[6].Replace('.', ','), NumberStyles.Float, CultureInfo.GetCultureInfo("fr-FR"), out temp);
                                                BalanceResultat = temp;
                                                break;
                                            // These replies carry the value in the sixth field,
                                            // element[5], one place earlier than ITER. With the
                                            // same conversion, X:HX711:ETALON:STEP2:OK:98.7 shows
                                            // 98.7 and unlocks step three.
                                            case "OK":
                                            case "PLUS":
                                            case "MOINS":
                                                double.TryParse(element[5].Replace('.', ','), NumberStyles.Float, CultureInfo.GetCultureInfo("fr-FR"), out temp);
                                                BalanceResultat = temp;
                                                CanUseStep3 = true;
                                                this.Cursor = Cursors.Arrow;
                                                break;
                                        }
                                        break;
                                    case "STEP3":
                                        // Any STEP3 status other than DONE clears MemInfo.
                                        MemInfo = element[4] == "DONE";
                                        break;
                                    
                                }
                                break;

                        }
                        break;
                }
            }
        }



        #endregion
        #region Propriétés liées à la page
        public double BalanceMasse {
            get { return _balanceMasse; }
            set { Set(ref _balanceMasse, value); }
        }
        /// <summary>
        /// Last value reported by the calibration replies. It starts at 100 and becomes 0 when a
        /// reply's value fails to parse.
        /// </summary>
        public double BalanceResultat {
            get { return _balanceResultat; }
            set { Set(ref _balanceResultat, value); }
        }
        public bool CanUseStep2 {
            get { return _canUseStep2; }
            set { Set(ref _canUseStep2, value); }
        }
        public bool CanUseStep3 {
            get { return _canUseStep3; }
            set { Set(ref _canUseStep3, value); }
        }
        public bool CanUseStep4 {
            get { return _canUseStep4; }
            set { Set(ref _canUseStep4, value); }
        }
        public bool MemInfo {
            get { return _memInfo; }
            set { Set(ref _memInfo, value); }
        }
        /// <summary>
        /// The command is sent even when the value does not change, since the switch runs after Set
        /// whatever Set returns; indexes outside 0 to 3 are stored but send nothing.
        /// </summary>
        public int IndexGain {
            get { return _indexGain; }
            set {
                Set(ref _indexGain, value);
                switch (_indexGain)
                {
                    case 0: this.sendMessage("", "LUX:gain:0");
                        break;
                    case 1: this.sendMessage("", "LUX:gain:1");
                        break;
                    case 2: this.sendMessage("", "LUX:gain:2");
                        break;
                    case 3: this.sendMessage("", "LUX:gain:3");
                        break;
                }
            }
        }
        /// <summary>
        /// Index n maps to an integration time of (n + 1) × 100, so index 2 sends LUX:time:300;
        /// indexes outside 0 to 5 are stored without any command.
        /// </summary>
        public int IndexIntegration {
            get { return _indexIntegration; }
            set {
                Set(ref _indexIntegration, value);
                switch (_indexIntegration)
                {
                    case 0:
                        this.sendMessage("", "LUX:time:100");
                        break;
                    case 1:
                        this.sendMessage("", "LUX:time:200");
                        break;
                    case 2:
                        this.sendMessage("", "LUX:time:300");
                        break;
                    case 3:
                        this.sendMessage("", "LUX:time:400");
                        break;
                    case 4:
                        this.sendMessage("", "LUX:time:500");
                        break;
                    case 5:
                        this.sendMessage("", "LUX:time:600");
                        break;
                }
            }
        }
        /// <summary>
        /// Number of turns for DoNbTours; its fractional part is kept and sent with a point as
        /// separator.
        /// </summary>
        public double NbTour {
            get { return _nbTour; }
            set { Set(ref _nbTour, value); }
        }
        public bool CanDoNbTours
        {
            get { return _canDoNbTours; }
            set { Set(ref _canDoNbTours, value); }
        }
        #endregion
    }
}
