/*
 * Models one board as an observable object: its name, alias, ID, MAC address and Connected flag
 * raise change notifications, and connect, disconnect and send calls are passed to a private
 * ArduinoConnection that owns the serial port. Connecte toggles the link, closing the port when
 * Connected is true and opening it otherwise, with ID passed in as the board identifier. Both
 * connect methods return a pair whose first item is true exactly when the message is empty.
 * InputItem holds one line received from a board, or one read error, with the board ID and a
 * timestamp.
 */
using GalaSoft.MvvmLight;
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading.Tasks;

namespace Arduino
{
    [DebuggerDisplay("ID={ID} - Name={Name} - MacAdress={MacAdress}")]
    public class ArduinoCarte : ObservableObject
    {
        private string _macAdress;
        public string MacAdressPropertyName = "MacAdress";
        public string MacAdress
        {
            get { return _macAdress; }
            set
            {
                // MvvmLight's Set raises PropertyChanged only when the new value differs from the
                // stored one.
                Set(ref _macAdress, value, "MacAdress");
            }
        }

        private string _name = "Arduino";
        public string NamePropertyName = "Name";
        public string Name
        {
            get { return _name; }
            set
            {
                Set(ref _name, value, "Name");
            }
        }

        private string _alias = "Arduino";
        public string AliasPropertyName = "Alias";
        public string Alias
        {
            get { return _alias; }
            set
            {
                Set(ref _alias, value, "Alias");
            }
        }

        /// <summary>
        /// This default is what OpenArduinoConnection stamps on every received InputItem unless ID
        /// is changed before connecting.
        /// </summary>
        private string _id = "USB_0";
        public string IDPropertyName = "ID";
        public string ID
        {
            get { return _id; }
            set
            {
                Set(ref _id, value, "ID");
            }
        }

        private bool _connected;
        public string ConnectedPropertyName = "Connected";
        public bool Connected
        {
            get { return _connected; }
            set
            {
                Set(ref _connected, value, "Connected");
            }
        }

        /// <summary>
        /// Created once in the constructor, so every connect and disconnect cycle reopens the same
        /// underlying SerialPort.
        /// </summary>
        ArduinoConnection connection;
        public ArduinoCarte()
        {
            connection = new ArduinoConnection();
        }

        /// <summary>
        /// Calling this on a connected board disconnects it. The caller therefore has to read
        /// Connected afterwards to know which way it went.
        /// </summary>
        public async Task<Tuple<bool, string>> Connecte(int baudRate, string port)
        {
            string msg = "";
            if (Connected)
            {
                try
                {
                    connection.CloseArduinoConnection();
                    Connected = false;
                }
                catch
                {
                    msg = "Déconnexion immpossible !";
                }
            }
            else
            {
                var ret = connection.OpenArduinoConnection(port, baudRate, ID);

                // Connected is set only on success. On failure the connection's own text, such as
                // "Port série déjà ouvert" or "Erreur : …", is returned.
                if (ret.Item1) Connected = true;
                else msg = ret.Item2;
            }
            // A successful open gives (true, ""), because the "OK" text from the connection is not
            // passed on.
            return new Tuple<bool, string>(string.IsNullOrEmpty(msg), msg);
        }

        /// <summary>
        /// Closes the port; Connected reads false once the close succeeds.
        /// </summary>
        public Tuple<bool, string> DeConnecte()
        {
            // When already disconnected nothing is closed and (true, "") is returned. On failure
            // the full exception text is returned, not a fixed message.
            string msg = "";
            if (Connected)
            {
                try
                {
                    connection.CloseArduinoConnection();
                    Connected = false;
                }
                catch (Exception ex)
                {
                    msg = ex.ToString();
                }
            }
            return new Tuple<bool, string>(string.IsNullOrEmpty(msg), msg);
        }

        /// <summary>
        /// For example, Send("RPM", 60) writes "RPM:60".
        /// </summary>
        public void Send(string msg, int param)
        {
            Send(msg + ":" + param);
        }

        public void Send(string msg)
        {
            connection.Send(msg);
        }
    }

    public class InputItem
    {
        public InputItem(string idCarte, DateTime d, string m, bool error = false)
        {
            IDCarte = idCarte;
            Date = d;
            Msg = m;
            Error = error;
        }

        public string IDCarte { get; set; }

        public DateTime Date { get; set; }

        public string Msg { get; set; }

        public bool Error { get; set; }
    }
}
