using Device;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Threading.Tasks;

namespace ChimPhySI.Model
{
    /// <summary>
    /// Classe : Interroge les esclaves présent sur le Bus via un sketch donné dans le fichier
    /// </summary>
    public abstract class Sketch : ObservableObject
    {
        #region Constructeur
        /// <summary>
        /// initCommands is virtual and called here. Overrides run before the derived constructor
        /// body, so they cannot use fields that body sets.
        /// </summary>
        public Sketch(string name, string defautAbscisseName)
        {
            Name = name;
            DefautAbscisseName = defautAbscisseName;
            initCommands();
        }
        protected virtual void initCommands()
        {

        }
        #endregion

        #region "Propriétés"
        public string Name { get; }
        public string DefautAbscisseName { get; }
        protected string _xLabel = "x";
        public string XLabelPropertyName = "XLabel";
        public string XLabel
        {
            get { return _xLabel; }
            set { Set(ref _xLabel, value); }
        }
        protected double _xValue;
        public string XValuePropertyName = "XValue";
        public double XValue
        {
            get { return _xValue; }
            set { Set(ref _xValue, value); }
        }
        public double _xMax;
        public string XMaxPropertyName = "XMax";
        public double XMax
        {
            get { return _xMax; }
            set { Set(ref _xMax, value); }
        }
        
        // Pour gérer l'arrêt d'une acquisition
        protected System.Threading.Tasks.TaskCompletionSource<bool> tcsJob;
        #endregion

        #region Méthodes
        #region Traitements liés à une tâche
        /// <summary>
        /// Démarrage de l'acquisition
        /// </summary>
        protected virtual void job(TACHE tache)
        {
            switch (tache)
            {
                case TACHE.GO: // On démmare l'Acquisition
                    sendMessage("GO");
                    break;
            }
        }
        public virtual async Task<bool> Execute(TACHE tache)
        {
            bool good = true;
            try
            {
                switch (tache)
                {
                    case TACHE.GO: // On démmare l'Acquisition
                    case TACHE.CONTINUE: // On reprend l'Acquisition
                        // A new completion source for each GO or CONTINUE. The await below ends
                        // only when STOP, or an override, completes it.
                        tcsJob = new System.Threading.Tasks.TaskCompletionSource<bool>();
                        job(tache);
                        await tcsJob.Task; // On ne quitte la tâche que quand elle a terminé
                        break;
                    case TACHE.STOP://Arrêt de l'acquisition
                        if (tcsJob != null) //S'il y a une tâche en cours, on demande l'arrêt
                        {
                            // TrySetResult does not throw if the source has already completed.
                            tcsJob.TrySetResult(true);
                        }
                        // "S" is sent even when no acquisition is running.
                        sendMessage("S");
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                good = false;
            }
            catch (Exception)
            {
                good = false;
            }
            finally
            {
                // On remet le message à null pour indiquer que tout est terminé
                tcsJob = null;
            }
            // good is false only if job or the wait threw. tcsJob is cleared in every case, both
            // after STOP and when the awaited GO resumes.
            return good;
        }

        #endregion

        #region Méthodes liées à la réception & émmession des messages
        /// <summary>
        /// Envoie un message.
        /// </summary>
        protected void sendMessage(string message)
        {
            // Every sketch command goes from the acquisition page to PageConnexion with ACTION.Envoyer.
            Messenger.Default.Send(new GenericMessage<Message>(new Message("", ACTION.Envoyer, CIBLE.PageAcquisition, CIBLE.PageConnexion, message)));
        }
        /// <summary>
        /// Réception de données de l'arduino.
        /// </summary>
        public virtual void ParseInputData(string data)
        {

        }

        /// <summary>
        /// Réception de données de type annonce
        /// </summary>
        /// <param name="reponse"></param>
        public virtual bool ParseReponseInfo(ReponseInfo reponse)
        {
            // The base sketch handles no announcements.
            return false;
        }
        #endregion Méthodes

        #endregion "Méthodes"
    }
}
