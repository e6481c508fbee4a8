/*
 * Wraps one SerialPort. Opening attaches the receive handlers, sets port and baud rate, then opens
 * it. Each received line is cleaned and published as a GenericMessage<InputItem> on MvvmLight's
 * default Messenger, so listeners subscribe there rather than to this class. Read failures are
 * published the same way with Error set. Outgoing text goes out through WriteLine.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.IO.Ports;

namespace Arduino
{
    public class ArduinoConnection
    {
        public ArduinoConnection()
        {
            
        }

        SerialPort arduinoBoard = new SerialPort();
        public Tuple<bool, string> OpenArduinoConnection(string port, int baudRate, string idCarte)
        {
            this.idCarte = idCarte;
            try
            {
                if (!arduinoBoard.IsOpen)
                {
                    // Detaching before attaching keeps one handler per event when the same port is
                    // reopened after a close; otherwise each event would run the handler twice.
                    arduinoBoard.DataReceived -= arduinoBoard_DataReceived;
                    arduinoBoard.ErrorReceived -= arduinoBoard_ErrorReceived;
                    arduinoBoard.DataReceived += new SerialDataReceivedEventHandler(arduinoBoard_DataReceived);
                    arduinoBoard.ErrorReceived += new SerialErrorReceivedEventHandler(arduinoBoard_ErrorReceived);
                    // Both are assigned only in the closed branch, because SerialPort does not
                    // allow PortName to change while the port is open.
                    arduinoBoard.PortName = port;
                    arduinoBoard.BaudRate = baudRate;
                    arduinoBoard.Open();
                    return new Tuple<bool, string>(true, "OK");
                }
                else
                    return new Tuple<bool, string>(false, "Port série déjà ouvert");
            }
            catch (Exception ex)
            {
                // Open failures, such as an unknown or busy port, come back as (false, "Erreur : "
                // + text) instead of being thrown.
                return new Tuple<bool, string>(false, "Erreur : " + ex.ToString());
                
            }
        }

        public void CloseArduinoConnection()
        {
            arduinoBoard.Close();
        }

        /// <summary>
        /// The ID of the board that opened the port; every InputItem sent from here carries it.
        /// </summary>
        string idCarte;
        void arduinoBoard_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // ReadLine stops at the port's NewLine, "\n" by default, so "OK\r\n" arrives as
                // "OK\r" and becomes "OK" below.
                string msg = arduinoBoard.ReadLine();
                // The check runs before stripping, so a bare "\r\n" reads as "\r" and is still
                // published as an empty message.
                if (!string.IsNullOrEmpty(msg))
                {
                    msg = msg.Replace("\r", ""); // suppression du retour à la ligne
                    msg = msg.Replace("\n", "");

                    // envoi du message reçu
                    Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.GenericMessage<InputItem>(new InputItem(idCarte, DateTime.Now, msg, false)));
                }
            }
            catch (Exception ex)
            {
                // A read failure, for example on a port closed mid-read, is published with Error
                // true and the exception text as Msg.
                string msg = ex.ToString();

                // envoi du message reçu
                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.GenericMessage<InputItem>(new InputItem(idCarte, DateTime.Now, msg, true)));
            }
        }

        void arduinoBoard_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
        }

        /// <summary>
        /// WriteLine appends NewLine. Any exception is caught and dropped, so callers get no sign
        /// that a write failed.
        /// </summary>
        public void Send(string message)
        {
            try
            {
                arduinoBoard.WriteLine(message);
            }
            catch
            {
            }
        }
    }

}
