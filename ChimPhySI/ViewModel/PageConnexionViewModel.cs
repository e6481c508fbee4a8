/*
 * Holds the connection page's state and turns the board's serial output into sensor objects. Each
 * raw line reaches parseInputItem, which reads cibleFeedBack to decide whether to forward the line
 * to another page or parse it here. When parsed here, a CARTE:BEGIN line starts queuing the lines
 * that follow. A CARTE:END line then replays that queue into the board's name and alias and into
 * Capteurs, and completes tcs_INFO. check sends a command and awaits a TaskCompletionSource that
 * either the parser or a timeout completes. The bound properties raise change events through Set,
 * and BaudRate and AutoBoot also write the saved settings.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Arduino;
using System.Collections.Specialized;
using System.Windows.Media;

namespace ChimPhySI.ViewModel
{
    public partial class PageConnexionViewModel : PageBaseViewModel
    {
        /****************************************PageConnexionViewModel***************************************************************/
        #region constructors and overriders
        public PageConnexionViewModel()
        : base(Device.CIBLE.PageConnexion)
        {
            // Board output is parsed on this page until a command sent for another page changes
            // the target.
            this.cibleFeedBack=Device.CIBLE.PageConnexion;
            // Goes through the setter, which writes the parsed value straight back to the same
            // setting.
            this.BaudRate = ChimPhySI.Properties.Settings.Default.BaudRate.ToString();

            // The field is set directly, bypassing the setter, so the saved AutoBoot setting is
            // not written when the page starts, even though the field initializer says true.
            this._autoBoot = false;
        }

        /// <summary>
        /// The wait cursor covers only base.OnLoaded; afterwards the page always shows the
        /// disconnected message.
        /// </summary>
        public override void OnLoaded()
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            base.OnLoaded();
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            this.bootMessage(false, "Carte déconnectée");
        }
        #endregion
        #region Commands
        /// <summary>
        /// Each command property returns a RelayCommand field created in initCommands, so it reads
        /// null until that method has run.
        /// </summary>
        public System.Windows.Input.ICommand CheckUSBPorts
        {
            get
            {
                return this.executeCheckUSBPortsImpl;
            }
        }
        public System.Windows.Input.ICommand ConnecterCarte
        {
            get
            {
                return this.executeConnecterCarteImpl;
            }
        }
        public System.Windows.Input.ICommand Connecter
        {
            get
            {
                return this.executeConnecterImpl;
            }
        }
        public System.Windows.Input.ICommand InfoCarte
        {
            get
            {
                return this.executeInfoCarteImpl;
            }
        }
        public System.Windows.Input.ICommand Reset
        {
            get
            {
                return this.executeResetImpl;
            }
        }
        public System.Windows.Input.ICommand SoftReset
        {
            get
            {
                return this.executeSoftResetImpl;
            }
        }
        public System.Windows.Input.ICommand Stop
        {
            get
            {
                return this.executeStopImpl;
            }
        }
        #endregion

        #region Properties 
        /***********************************PROPERTIES***********************************************/

        /// <summary>
        /// Sets and gets the BaudRate property.
        /// Changes to that property's value raise the propertychange event. 
        /// </summary>
        public const string BaudRatePropertyName = "BaudRate";

        private string _baudRate = "115200";
        public string BaudRate
        {
            get
            {
                return this._baudRate;
            }
            set
            {
                // Set raises the change event only when the value differs, but the setting below
                // is written on every assignment.
                this.Set<string>(ref this._baudRate, value, false, BaudRatePropertyName);
                int iBaud = 115200;
                int.TryParse(this._baudRate, out iBaud);
                ChimPhySI.Properties.Settings.Default.BaudRate = iBaud;
            }
        }
        public const string BaudsRatePropertyName = "BaudsRate";
        /// <summary>
        /// The rates offered to the user; the BaudRate setter does not check this list, so BaudRate
        /// can hold other values.
        /// </summary>
        private StringCollection _baudsRate = new StringCollection { "9600", "115200", "921600" };

        public StringCollection BaudsRate
        {
            get
            {
                return this._baudsRate;
            }
        }

        public const string CartePropertyName = "Carte";

        /// <summary>
        /// All connects, disconnects and sends go through this one board object; it also receives
        /// the name and alias parsed from the board's description.
        /// </summary>
        private ArduinoCarte _carte = new ArduinoCarte();
        public ArduinoCarte Carte
        {
            get
            {
                return this._carte;
            }
            set
            {
                this.Set<ArduinoCarte>(ref this._carte, value, false, CartePropertyName);
            }
        }
        public const string AutoBootPropertyName = "AutoBoot";

        /// <summary>
        /// Decides whether Reset rescans the USB ports right away; a manual connect or disconnect
        /// sets it false.
        /// </summary>
        private bool _autoBoot = true;
        public bool AutoBoot
        {
            get
            {
                return this._autoBoot;
            }
            set
            {
                this.Set<bool>(ref this._autoBoot, value, false, AutoBootPropertyName);
                ChimPhySI.Properties.Settings.Default.AutoBoot = this.AutoBoot;
            }
        }
        public const string ListeUSBPortsPropertyName = "ListeUSBPorts";

        private string _bootMessage = "";
        public string BootMessage
        {
            get
            {
                return this._bootMessage;
            }
            set
            {
                this.Set<string>(ref this._bootMessage, value, false, "BootMessage");
            }
        }
        public string BootMessagePropertyName = "BootMessage";

        private System.Collections.ObjectModel.ObservableCollection<string> _listeUSBPorts = new System.Collections.ObjectModel.ObservableCollection<string>();
        /// <summary>
        /// executeCheckUSBPorts refills this same collection in place instead of assigning a new
        /// one, so bound views keep watching the same instance.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> ListeUSBPorts
        {
            get
            {
                return this._listeUSBPorts;
            }
            set
            {
                this.Set<System.Collections.ObjectModel.ObservableCollection<string>>(ref this._listeUSBPorts, value, false, ListeUSBPortsPropertyName);
            }
        }
        public const string SelectedUSBPortPropertyName = "SelectedUSBPort";

        private string _selectedUSBPort = string.Empty;
        public string SelectedUSBPort
        {
            get
            {
                return this._selectedUSBPort;
            }
            set
            {
                // Passed as the port name to Carte.Connecte.
                this.Set<string>(ref this._selectedUSBPort, value, false, SelectedUSBPortPropertyName);
            }
        }
        public const string BtnConnectionStringPropertyName = "BtnConnectionString";

        private string _btnConnectionString = "Connexion";
        public string BtnConnectionString
        {
            get
            {
                return this._btnConnectionString;
            }
            set
            {
                this.Set<string>(ref this._btnConnectionString, value, false, BtnConnectionStringPropertyName);
            }
        }
        public const string BtnConnectionColorPropertyName = "BtnConnectionColor";

        private System.Windows.Media.SolidColorBrush _btnConnectionColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
        public System.Windows.Media.SolidColorBrush BtnConnectionColor
        {
            get
            {
                return this._btnConnectionColor;
            }
            set
            {
                this.Set<System.Windows.Media.SolidColorBrush>(ref this._btnConnectionColor, value, false, BtnConnectionColorPropertyName);
            }
        }
        public const string BtnConnectionCarteStringPropertyName = "BtnConnectionCarteString";

        private string _btnConnectionCarteString = "Connexion";
        public string BtnConnectionCarteString
        {
            get
            {
                return this._btnConnectionCarteString;
            }
            set
            {
                this.Set<string>(ref this._btnConnectionCarteString, value, false, BtnConnectionCarteStringPropertyName);
            }
        }
        public const string BtnConnectionCarteColorPropertyName = "BtnConnectionCarteColor";

        private System.Windows.Media.SolidColorBrush _btnConnectionCarteColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
        public System.Windows.Media.SolidColorBrush BtnConnectionCarteColor
        {
            get
            {
                return this._btnConnectionCarteColor;
            }
            set
            {
                this.Set<System.Windows.Media.SolidColorBrush>(ref this._btnConnectionCarteColor, value, false, BtnConnectionCarteColorPropertyName);
            }
        }
        public const string BtnConnectionUSBColorPropertyName = "BtnConnectionUSBColor";

        private System.Windows.Media.SolidColorBrush _btnConnectionUSBColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
        public System.Windows.Media.SolidColorBrush BtnConnectionUSBColor
        {
            get
            {
                return this._btnConnectionUSBColor;
            }
            set
            {
                this.Set<System.Windows.Media.SolidColorBrush>(ref this._btnConnectionUSBColor, value, false, BtnConnectionUSBColorPropertyName);
            }
        }
        public const string BtnInfoCarteColorPropertyName = "BtnInfoCarteColor";

        private System.Windows.Media.SolidColorBrush _btnInfoCarteColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
        public System.Windows.Media.SolidColorBrush BtnInfoCarteColor
        {
            get
            {
                return this._btnInfoCarteColor;
            }
            set
            {
                this.Set<System.Windows.Media.SolidColorBrush>(ref this._btnInfoCarteColor, value, false, BtnInfoCarteColorPropertyName);
            }
        }
        public const string ColorMessagePropertyName = "ColorMessage";

        private System.Windows.Media.SolidColorBrush _colorMessage = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Aquamarine);
        public System.Windows.Media.SolidColorBrush ColorMessage
        {
            get
            {
                return this._colorMessage;
            }
            set
            {
                this.Set<System.Windows.Media.SolidColorBrush>(ref this._colorMessage, value, false, ColorMessagePropertyName);
            }
        }
        public const string ConnectedPropertyName = "Connected";

        private bool _connected = false;
        /// <summary>
        /// Every assignment repaints the connection buttons: the text becomes Déconnexion or
        /// Connexion, and both colours become green or red, even when the value itself is
        /// unchanged.
        /// </summary>
        public bool Connected
        {
            get
            {
                return this._connected;
            }
            set
            {
                this.Set<bool>(ref this._connected, value, false, ConnectedPropertyName);
                this.BtnConnectionString = this._connected ? "Déconnexion" : "Connexion";
                this.BtnConnectionColor = new System.Windows.Media.SolidColorBrush(this._connected ? System.Windows.Media.Colors.Green :System.Windows.Media.Colors.Red);
                
                this.BtnConnectionCarteColor = new System.Windows.Media.SolidColorBrush(this._connected ? System.Windows.Media.Colors.Green : System.Windows.Media.Colors.Red);
            }
        }
        public const string CanConnectPropertyName = "CanConnect";

        private bool _canConnect = false;
        /// <summary>
        /// Set true by a port scan that finds at least one port, and false by the disconnect branch
        /// of executeConnecter.
        /// </summary>
        public bool CanConnect
        {
            get
            {
                return this._canConnect;
            }
            set
            {
                this.Set<bool>(ref this._canConnect, value, false, CanConnectPropertyName);
            }
        }

        public string TiPropertyName = "Ti";

        private double _Ti = 0.0;
        /// <summary>
        /// Ti, Pi and Hi come only from a BME280i line in the board description, not from a sensor
        /// device, and stay 0 until such a line arrives.
        /// </summary>
        public double Ti
        {
            get
            {
                return this._Ti;
            }
            set
            {
                this.Set<double>(ref this._Ti, value, false, "Ti");
            }
        }
        public string PiPropertyName = "Pi";

        private double _Pi = 0.0;
        public double Pi
        {
            get
            {
                return this._Pi;
            }
            set
            {
                this.Set<double>(ref this._Pi, value, false, "Pi");
            }
        }
        public string HiPropertyName = "Hi";

        private double _Hi = 0.0;
        public double Hi
        {
            get
            {
                return this._Hi;
            }
            set
            {
                this.Set<double>(ref this._Hi, value, false, "Hi");
            }
        }
        #endregion
        #region member variable 
        /// <summary>
        /// Decides where board output goes: parsed here for PageConnexion, forwarded for
        /// PageCommunication, PageReglages and PageAcquisition.
        /// </summary>
        private Device.CIBLE cibleFeedBack;
        /// <summary>
        /// Completed with true by parseInputItem on a CARTE:END line or a CARTE:INIT:END line, and
        /// with false by the timeout registered in check.
        /// </summary>
        private TaskCompletionSource<bool> tcs_INFO;
        /// <summary>
        /// Created anew by each executeResetCarteAsync call; the timeout registered in check
        /// completes it with false.
        /// </summary>
        private TaskCompletionSource<bool> tcs_RESET;

        #endregion
        #region private methods
        /****************************************PRIVATE METHODS*************************************************************/
        private void parseInputItem(InputItem item)
        {
            switch (this.cibleFeedBack)
            {
                case Device.CIBLE.PageCommunication:
                case Device.CIBLE.PageReglages:
                case Device.CIBLE.PageAcquisition:
                    Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.GenericMessage<Device.MessageData>(new Device.MessageData(Device.CIBLE.PageConnexion, this.cibleFeedBack, item)));
                    break;
                case Device.CIBLE.PageConnexion:
                    // Lines are split on colons, and fields 1 and 2 are read. For example, a line
                    // whose field 1 is CARTE and field 2 is BEGIN starts a description. Lines with
                    // fewer than three fields are dropped, so every queued line has a field 2.
                    string[] msgItem = item.Msg.Split(':');
                    if (msgItem.Count() >= 3)
                    {
                        switch (msgItem[1])
                        {
                            case "CARTE":
                                {
                                    switch (msgItem[2])
                                    {
                                        case "BEGIN":
                                            {
                                                // From here on, every line with three or more fields
                                                // whose field 1 is not CARTE is queued until END.
                                                this.waitEndInput = true;
                                                break;
                                            }
                                        case "END":
                                            {
                                                // Queued lines with NAME or ALIAS in field 1 set
                                                // Carte.Name or Carte.Alias from field 2. A CAPTEUR
                                                // line adds the sensors that field 2 describes, and
                                                // lines with any other key are discarded.
                                                while (this.inputQueue.Count() > 0)
                                                {
                                                    string[] msgQueue = this.inputQueue.Dequeue().Msg.Split(':');
                                                    switch (msgQueue[1])
                                                    {
                                                        case "NAME":
                                                            {
                                                                this.Carte.Name = msgQueue[2];
                                                                break;
                                                            }
                                                        case "ALIAS":
                                                            {
                                                                this.Carte.Alias = msgQueue[2];
                                                                break;
                                                            }
                                                        case "CAPTEUR":
                                                            {
                                                                // on as reçu une info capteur
                                                                this.addCapteur(msgQueue[2]);
                                                                break;
                                                            }
                                                        default:
                                                            break;
                                                    }
                                                }
                                                // The null-conditional lets an END line arrive when
                                                // no request is pending. If the timeout already
                                                // completed the task, TrySetResult does nothing.
                                                this.tcs_INFO?.TrySetResult(true);
                                                this.waitEndInput = false;
                                                break;
                                            }
                                        // INIT:END needs four fields. It completes the info
                                        // request without replaying the queue and without leaving
                                        // queuing mode.
                                        case "INIT":
                                            {
                                                // on test si c'est une ligne de fin de menu
                                                if (msgItem.Count() >= 4 && msgItem[3] == "END")
                                                {
                                                    this.tcs_INFO?.TrySetResult(true);
                                                }


                                                break;
                                            }
                                        default:
                                            break;
                                    }
                                    break;
                                }
                            default:
                                {
                                    // on regarde si on atteint la fin du menu de démarrage
                                    if (this.waitEndInput)
                                    {
                                        this.inputQueue.Enqueue(item);
                                    }
                                    break;
                                }
                        }
                    }
                    break;
                case Device.CIBLE.Device:
                    // A reply to a sensor's own command goes to the acquisition page, and so do
                    // the lines after it.
                    this.cibleFeedBack = Device.CIBLE.PageAcquisition;
                    Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.GenericMessage<Device.MessageData>(new Device.MessageData(Device.CIBLE.PageConnexion, this.cibleFeedBack, item)));
                    break;
                default:
                    break;

            }
        }

        private void bootMessage(bool good, string msg)
        {
            this.ColorMessage = new System.Windows.Media.SolidColorBrush(good ? System.Windows.Media.Colors.Aquamarine : System.Windows.Media.Colors.PaleVioletRed);
            this.BootMessage = msg;
        }

        /// <summary>
        /// Returns true only when t is completed with true before milliSecondesTimeOut runs out.
        /// With 3000 ms, for example, an END line after 1200 ms gives true, while 3000 ms of
        /// silence lets the token callback set false. Whichever TrySetResult comes first wins, and
        /// later ones are ignored.
        /// </summary>
        protected async Task<bool> check(string command, TaskCompletionSource<bool> t, int milliSecondesTimeOut)
        {
            // The reply must be parsed on this page rather than forwarded, because only this
            // page's parser completes tcs_INFO.
            this.cibleFeedBack = Device.CIBLE.PageConnexion;
            bool returnValue = true;
            // When the timeout runs out, the wait on t.Task ends with false.
            this.cts = new CancellationTokenSource(milliSecondesTimeOut);
            try
            {
                // Registered before the command is sent; if Send throws, the catch returns false.
                this.cts.Token.Register(() => t?.TrySetResult(false));
                this.Carte.Send(command);
                await t.Task;
                // The task has already completed at this point, so reading Result does not block.
                returnValue = t.Task.Result;
            }
            catch (OperationCanceledException )
            {
                returnValue = false;
            }
            catch (Exception)
            {
                returnValue = false;
            }
            return returnValue;
        }
        /// <summary>
        /// IDs count sensors per DeviceType, starting at 1: with two DS18B20 already listed, the
        /// next one gets its DeviceSymbol followed by _3. The count is correct only because
        /// Capteurs is emptied before a new description is parsed. Use starts from the device's
        /// AutoUse.
        /// </summary>
        private void addCapteur(Device.Capteur dv)
        {

            int nbCapteurs = this.Capteurs.Where(d => d.DeviceType ==dv.DeviceType).Count();
            dv.DeviceID = dv.DeviceSymbol + "_"+(nbCapteurs+1);
            dv.Use = dv.AutoUse;
            this.Capteurs.Add(dv);
        }

        /// <summary>
        /// Splits a CAPTEUR value on '#': field 0 names the model, and any further fields are its
        /// parameters. An unknown model adds nothing.
        /// </summary>
        private void addCapteur(string deviceName)
        {
            string[] msg = deviceName.Split('#');
            switch (msg[0])
            {
                case "DS18B20":
                    int i;
                    string tag;
                    // Field 1 is the number of probes; when it is missing or not a number, i stays
                    // 0 and no probe is added. For example, DS18B20#2 adds probes tagged T#1 and
                    // T#2, while DS18B20#1 adds one tagged T.
                    int.TryParse(msg.ElementAtOrDefault(1), out i);
                    for(int t=0; t < i; t++)
                    {
                        tag =(i!=1) ?   "T#" + (t + 1).ToString() : "T";

                        Device.DS18B20 deviceDS18B20 = new Device.DS18B20()
                        {
                            Tag = tag
                        };
                        this.addCapteur(deviceDS18B20);
                    }
                    break;
                // Carries readings rather than a sensor: BME280i#21.5#1013.2#45 sets Ti to 21.5,
                // Pi to 1013.2 and Hi to 45. With fewer than four fields nothing changes, and a
                // field that does not parse leaves its value as it was.
                case "BME280i":
                    {
                        double d;
                        if (msg.Count() >= 4)
                        {
                            // Dots become commas so that the French culture reads them as decimal
                            // separators.
                            if (double.TryParse(msg[1].Replace(".", ","), NumberStyles.Float, CultureInfo.GetCultureInfo("fr-FR"), out d))
                            {
                                this.Ti = d;
                            }
                            if (double.TryParse(msg[2].Replace(".", ","), NumberStyles.Float, CultureInfo.GetCultureInfo("fr-FR"), out d))
                            {
                                this.Pi = d;
                            }
                            if (double.TryParse(msg[3].Replace(".", ","), NumberStyles.Float, CultureInfo.GetCultureInfo("fr-FR"), out d))
                            {
                                this.Hi = d;
                            }
                        }
                    }
                    break;
                case "BME280":
                    {
                        // One BME280 line yields three sensors, for temperature, pressure and
                        // humidity, each numbered within its own type.
                        Device.BME280_T deviceT = new Device.BME280_T();
                        Device.BME280_P deviceP = new Device.BME280_P();
                        Device.BME280_H deviceH = new Device.BME280_H();

                        this.addCapteur(deviceT);
                        this.addCapteur(deviceP);
                        this.addCapteur(deviceH);
                    }
                    break;
                case "MAX31855":
                    Device.MAX31855 deviceK = new Device.MAX31855();
                    this.addCapteur(deviceK);
                    break;
                case "HX711":
                    // HX711, MPX5500 and TSL2591 each add two sensors in the listed order, which
                    // sets their numbering within each type.
                    Device.HX711_M deviceM = new Device.HX711_M();
                    Device.HX711_F deviceF = new Device.HX711_F();

                    this.addCapteur(deviceM);
                    this.addCapteur(deviceF);
                    break;
                case "MPX5500":
                    Device.MPX55000_P deviceP0 = new Device.MPX55000_P();
                    Device.MPX55000_DP deviceDP = new Device.MPX55000_DP();

                    this.addCapteur(deviceP0);
                    this.addCapteur(deviceDP); break;
                case "MQX":
                    Device.MQX deviceMQX = new Device.MQX();
                    this.addCapteur(deviceMQX);
                    break;
                case "TSL2591":
                    Device.TSL2591_LUX deviceLUX = new Device.TSL2591_LUX();
                    Device.TSL2591_A deviceA = new Device.TSL2591_A();

                    this.addCapteur(deviceLUX);
                    this.addCapteur(deviceA);
                    break;
                default:
                    break;
            }
        }
        
        #endregion
    }
}
