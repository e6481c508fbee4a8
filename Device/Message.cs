/*
 * Defines the payloads passed over the MvvmLight messenger between pages and devices. Each carries
 * a source and destination CIBLE plus either an ACTION with text, an input item, or a Device.
 * Properties are set once in the constructor and are read-only from outside.
 */
using System;

namespace Device {
    /// <summary>
    /// Device.sendToArduino sends from Device to PageConnexion, and the curve messages go from
    /// Device to PageAcquisition.
    /// </summary>
    public enum CIBLE { PageConnexion, PageCommunication, PageSauvegarde, PageReglages, PageAcquisition, Device, Sketch, PageModule }
    public enum ACTION { Envoyer, Ajouter, Supprimer, OpenLog, ResetLog, WriteLog, SaveLog, ConnectionBT, ConnectionBT_OK, ConnectionBT_ECHEC, JobDone, JobError, DeviceDrawY, DeviceDrawYY, DeviceNotDrawY, DeviceNotDrawYY }
    /// <summary>
    /// Text commands for the board: Device.sendToArduino fills ID with DeviceID and Msg with
    /// strings such as "T:1".
    /// </summary>
    public class Message {
        public Message(string id, ACTION act, CIBLE src, CIBLE dest, string msg = "") {
            this.ID = id;
            this.Action = act;
            this.Source = src;
            this.Destination = dest;
            this.Msg = msg;
        }
        public ACTION Action { get; private set; }
        public CIBLE Source { get; private set; }
        public CIBLE Destination { get; private set; }
        public string Msg { get; private set; }
        public string ID { get; private set; }
    }
    public class MessageData {
        public MessageData(CIBLE src, CIBLE dest, Arduino.InputItem inputItem) {
            this.Source = src;
            this.Destination = dest;
            this.InputItem = inputItem;
        }
        public CIBLE Source { get; private set; }
        public CIBLE Destination { get; private set; }
        public Arduino.InputItem InputItem { get; private set; }
    }
    /// <summary>
    /// Sent by the DrawCurveY and DrawCurveYY setters with the Device itself, so the receiver knows
    /// which curve to show or hide.
    /// </summary>
    public class MessageDevice {
        public MessageDevice(CIBLE src, CIBLE dest, ACTION action, Device dv) {
            this.Source = src;
            this.Destination = dest;
            this.Action = action;
            this.Device = dv;
        }
        public CIBLE Source { get; private set; }
        public CIBLE Destination { get; private set; }
        public Arduino.InputItem InputItem { get; private set; }
        public ACTION Action { get; private set; }
        public Device Device { get; private set; }
    }
    /// <summary>
    /// Pairs a command string with the Device it belongs to.
    /// </summary>
    public class MessageCommandeFromDevice {
        public MessageCommandeFromDevice(CIBLE src, CIBLE dest, string commande, Device dv) {
            this.Source = src;
            this.Destination = dest;
            this.Commande = commande;
            this.Device = dv;
        }
        public CIBLE Source { get; private set; }
        public CIBLE Destination { get; private set; }
        public Arduino.InputItem InputItem { get; private set; }
        public string Commande { get; private set; }
        public Device Device { get; private set; }
    }
}
