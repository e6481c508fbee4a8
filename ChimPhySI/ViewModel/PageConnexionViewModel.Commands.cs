/*
 * Builds the command handlers behind the connection page: scanning serial ports, opening or
 * closing the link to the board, resetting it and fetching the board's own description of its
 * sensors. Connecting runs in this order: scan the ports, call Carte.Connecte with the parsed baud
 * rate and the selected port, then send the info request. The reply to that request is parsed
 * elsewhere in this class, and parsing it completes tcs_INFO. Each disconnect or reset path here
 * first sends an ACTION.Supprimer message for every sensor to the acquisition page and only then
 * empties Capteurs, so both pages list the same sensors. The awaited requests share inputQueue and
 * the wait cursor, and each creates a fresh TaskCompletionSource.
 */
using Arduino;
using Device;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.IO.Ports;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;

namespace ChimPhySI.ViewModel
{
    public partial class PageConnexionViewModel : PageBaseViewModel
    {
        #region protected - implementation of the commands used by the view

        /******* ICOMMAND ********************************************************************************************/
        private RelayCommand executeCheckUSBPortsImpl;
        private RelayCommand executeConnecterCarteImpl;
        private RelayCommand executeConnecterImpl;
        private RelayCommand executeInfoCarteImpl;
        private RelayCommand executeResetImpl;
        private RelayCommand executeSoftResetImpl;
        private RelayCommand executeStopImpl;

        /******* ICOMMAND ********************************************************************************************/
        protected override void initCommands()
        {

            base.initCommands();

            executeCheckUSBPortsImpl = new RelayCommand(executeCheckUSBPorts);
            executeConnecterCarteImpl = new RelayCommand(executeConnecterCarte);
            executeConnecterImpl      = new RelayCommand(executeConnecter);
            executeInfoCarteImpl      = new RelayCommand(executeInfoCarte);
            executeResetImpl          = new RelayCommand(executeReset);
            executeSoftResetImpl      = new RelayCommand(executeSoftReset);
            executeStopImpl           = new RelayCommand(executeReset);
        }

        /// <summary>
        /// Toggles the link. When connected, it disconnects and clears the page; otherwise it
        /// scans, connects and asks for the board info. It is async void, so callers get neither
        /// completion nor exceptions; the outcome shows only through Connected and the boot
        /// message.
        /// </summary>
        private async void executeConnecter()
        {
            // Any manual connect or disconnect turns AutoBoot off, and its setter writes that to
            // the saved settings, so a later Reset will not rescan the ports by itself.
            AutoBoot = false;
            if (this.Connected)
            {
                Tuple<bool, string> b = Carte.DeConnecte();
                // CanConnect goes false even when disconnection fails, so the button stays
                // disabled until a port scan finds a port and sets it true again.
                this.CanConnect = false;
                if (b.Item1) /* deconnexion OK */
                {
                    this.bootMessage(false, "Carte déconnectée");
                    foreach (Device.Device d in Capteurs)
                    {
                        // ACTION.Supprimer tells the acquisition page to drop this device before the
                        // list that holds it is emptied.
                        Messenger.Default.Send(new GenericMessage<MessageDevice>(new MessageDevice(CIBLE.PageConnexion, CIBLE.PageAcquisition, ACTION.Supprimer, d)));
                    }
                    this.Capteurs.Clear();
                    foreach (Device.Device d in Pompes)
                    {
                        Messenger.Default.Send(new GenericMessage<MessageDevice>(new MessageDevice(CIBLE.PageConnexion, CIBLE.PageAcquisition, ACTION.Supprimer, d)));
                    }
                    // Emptying the port list and selection means the next connect needs a fresh
                    // scan, which the other branch of this method performs itself.
                    this.ListeUSBPorts.Clear();
                    this.SelectedUSBPort = "";
                    this.Carte.Name = "---";

                }
            }
            else
            {
                bootMessage(true, "Recherche des ports USB");
                // The scan may replace SelectedUSBPort with the first listed port when the old one
                // is gone, so it must run before the port is read for Connecte.
                executeCheckUSBPorts();
                this.BootMessage = "Connection";
                // Only Item1, the success flag, is used here.
                Tuple<bool, string> b=await Carte.Connecte(int.Parse(BaudRate), SelectedUSBPort);
                if (b.Item1)
                {
                    this.Connected = true;
                    bootMessage(true, "Attente info carte");
                    // The info request is started without being awaited, so this method reaches
                    // the resync below while the board description is still being fetched.
                    executeInfoCarte();

                }
                else
                {
                    bootMessage(false, "Problème connection carte");
                }
            }
            // Connected is resynced from the board object after either branch, which also repaints
            // the connection buttons through its setter.
            this.Connected = Carte.Connected;
        }
        /// <summary>
        /// Unlike the disconnect branch of executeConnecter, this leaves ListeUSBPorts,
        /// SelectedUSBPort and CanConnect as they are, and it ignores the result of DeConnecte.
        /// </summary>
        private void executeReset()
        {
            // Board output received after this point is parsed by this page instead of being
            // forwarded.
            cibleFeedBack = CIBLE.PageConnexion;
            Carte.DeConnecte();
            foreach (Device.Device d in Capteurs)
            {
                Messenger.Default.Send(new GenericMessage<MessageDevice>(new MessageDevice(CIBLE.PageConnexion, CIBLE.PageAcquisition, ACTION.Supprimer, d)));
            }
            this.Capteurs.Clear();
            foreach (Device.Device d in Pompes)
            {
                Messenger.Default.Send(new GenericMessage<MessageDevice>(new MessageDevice(CIBLE.PageConnexion, CIBLE.PageAcquisition, ACTION.Supprimer, d)));
            }
            // With AutoBoot on, the port list is rebuilt straight away so the user can reconnect.
            if (AutoBoot)
                executeCheckUSBPorts();
        }
        /// <summary>
        /// Sends RESET through sendMessage without closing the serial link.
        /// </summary>
        private void executeSoftReset()
        {
            this.sendMessage("", "RESET");
        }
        private void executeStop()
        {
        }

        /// <summary>
        /// Rebuilds the port list from the system; with no port, connecting stays disabled and
        /// SelectedUSBPort keeps its previous value. A selected port still listed stays selected.
        /// </summary>
        private void executeCheckUSBPorts()
        {
            string[] sPorts = SerialPort.GetPortNames();
            // Read before the list is cleared so that it can be restored below.
            string selection = this.SelectedUSBPort;
            this.ListeUSBPorts.Clear();
            foreach (string s in sPorts)
            {
                this.ListeUSBPorts.Add(s);
            }
            if (this.ListeUSBPorts.Count == 0)
            {
                this.bootMessage(false, $"Aucune carte détectée sur le port USB !");
            }
            else
            {
                // Example: with COM3 selected and the ports COM1 and COM3 found, COM3 stays
                // selected; if only COM1 is found, COM1 becomes the selection.
                this.SelectedUSBPort = this.ListeUSBPorts.Contains(selection) ? selection : this.ListeUSBPorts[0];
                this.bootMessage(true, $"Détection port USB - sélectionner le port et cliquer sur < Connexion >.");
                this.CanConnect = true;
                this.BtnConnectionUSBColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);
            }
        }
        /// <summary>
        /// Only opens the link: unlike executeConnecter, it neither scans ports nor asks for board
        /// info, and it sets Connected from the result in both outcomes.
        /// </summary>
        private async void executeConnecterCarte()
        {
            this.BootMessage = "Connection carte sur port USB en cours";
            Tuple<bool, string> t = await Carte.Connecte(int.Parse(this.BaudRate), this.SelectedUSBPort);
            if (t.Item1)
            {
                bootMessage(true, "Connection carte sur port USB : OK");
                this.Connected = true;
            }
            else
            {
                this.Connected = false;
                this.bootMessage(false, $"Erreur de connexion de la carte sur port USB : débranchez et rebranchez le périphérique");
            }
        }
        private async void executeInfoCarte()
        {
            // Sensors from an earlier description are removed first, so fetching the info twice
            // does not list each sensor twice.
            this.removeDevicesConnectedToCarte();

            bool b = false;
            // Each try waits up to 3000 ms. Because iter starts at 1 and the loop stops before 10,
            // there are at most nine tries, about 27 s before the error message.
            for (int iter = 1; (b == false) && (iter < 10); iter++)
            {
                this.bootMessage(true, $"Récupération des informations sur le carte. Tentative : {iter:D}/10");
                b = await executeInfoCarteAsync(3000);
            }
            if (b)
            {
                bootMessage(true, "Récupération des informations sur le carte : OK");
                foreach (Device.Device d in Capteurs)
                {
                    // Sensors are announced to the acquisition page only after the whole
                    // description has been parsed.
                    Messenger.Default.Send(new GenericMessage<MessageDevice>(new MessageDevice(CIBLE.PageConnexion, CIBLE.PageAcquisition, ACTION.Ajouter, d)));
                }
                this.BtnInfoCarteColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);
            }
            else
            {
                this.bootMessage(false, "Erreur, cliquer sur <Reset> ci-dessus puis quelques secondes plus tard sur <Récupérer info...>");
            }
        }
        private void removeDevicesConnectedToCarte()
        {
            foreach (Device.Device d in Capteurs)
            {
                Messenger.Default.Send(new GenericMessage<MessageDevice>(new MessageDevice(CIBLE.PageConnexion, CIBLE.PageAcquisition, ACTION.Supprimer, d)));
            }
            this.Capteurs.Clear();
        }
        /// <summary>
        /// Returns true only if tcs_RESET is completed with true before the timeout. A timeout, a
        /// cancellation or any other exception gives false, and because both catches swallow the
        /// exception, the cursor is restored in every case.
        /// </summary>
        private async Task<bool> executeResetCarteAsync(int milliSecondesTimeOut = 3000)
        {
            bool returnValue = false;

            this.Cursor = Cursors.Wait;
            try
            {
                // A new TaskCompletionSource is needed on each call because a completed one cannot
                // be set again; check registers its timeout on this instance.
                this.tcs_RESET = new TaskCompletionSource<bool>();
                // Lines left over from an earlier reply are dropped so they are not parsed
                // together with this one.
                this.inputQueue.Clear();
                returnValue = await this.check("RESET", tcs_RESET, milliSecondesTimeOut);
            }
            catch (OperationCanceledException)
            {
                returnValue = false;
            }
            catch (Exception)
            {
                returnValue = false;
            }
            this.Cursor = Cursors.Arrow;

            return returnValue;
        }

        /// <summary>
        /// Same pattern as the reset request, but it sends Info and waits on tcs_INFO. The parser
        /// completes tcs_INFO with true on a CARTE:END line or a CARTE:INIT:END line.
        /// </summary>
        private async Task<bool> executeInfoCarteAsync(int milliSecondesTimeOut)
        {
            bool returnValue = false;
            this.Cursor = Cursors.Wait;
            try
            {
                this.tcs_INFO = new TaskCompletionSource<bool>();
                this.inputQueue.Clear();
                returnValue = await this.check("Info", tcs_INFO, milliSecondesTimeOut);
            }
            catch (OperationCanceledException)
            {
                returnValue = false;
            }
            catch (Exception)
            {
                returnValue = false;
            }
            this.Cursor = Cursors.Arrow;
            return returnValue;

        }
        #endregion
    }
}
