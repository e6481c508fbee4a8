using Arduino;
using ChimPhySI.Model;
using Device;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace ChimPhySI.ViewModel
{
    /// <summary>
    /// Acquisition page: runs the chosen sketch, turns the board's data lines into one curve per
    /// sensor and hands them to the log of PageSauvegarde.
    /// </summary>
    public class PageAcquisitionViewModel : PageBaseViewModel
    {
        #region constructeurs
        public PageAcquisitionViewModel() : base(CIBLE.PageAcquisition)
        {
            Sketchs = new ObservableCollection<Sketch> { new Sketch_DefautTemps(), new Sketch_DefautTitrage(), new Sketch_DefautBanc() };
            SketchEnCours = Sketchs[0];
        }
        #endregion

        #region Propriétés
        public ObservableCollection<Sketch> Sketchs { get; private set; }

        private Sketch _sketchEnCours;
        public string SketchEnCoursPropertyName = "SketchEnCours";
        public Sketch SketchEnCours
        {
            get { return _sketchEnCours; }
            set { Set(ref _sketchEnCours, value); }
        }

        // Une courbe par capteur, qu'elle soit affichée ou non
        private readonly Collection<Courbe> courbes = new Collection<Courbe>();
        /// <summary>
        /// Curves shown against the Y axis.
        /// </summary>
        public ObservableCollection<Courbe> CourbesY { get; } = new ObservableCollection<Courbe>();
        /// <summary>
        /// Curves shown against the second axis.
        /// </summary>
        public ObservableCollection<Courbe> CourbesYY { get; } = new ObservableCollection<Courbe>();
        #endregion

        #region Commandes
        private RelayCommand executeGOImpl;
        private RelayCommand executeSTOPImpl;
        public ICommand GO
        {
            get { return executeGOImpl; }
        }
        public ICommand STOP
        {
            get { return executeSTOPImpl; }
        }
        protected override void initCommands()
        {
            base.initCommands();
            executeGOImpl = new RelayCommand(executeGO);
            executeSTOPImpl = new RelayCommand(executeSTOP);
        }

        /// <summary>
        /// Starts a new log with no header line, since the Python script reads the first line as
        /// data, and offers its copy once the sketch has stopped.
        /// </summary>
        private async void executeGO()
        {
            executeEffacerData();
            sendToSauvegarde(ACTION.OpenLog, "");
            await SketchEnCours.Execute(TACHE.GO);
            sendToSauvegarde(ACTION.SaveLog, "");
        }
        private async void executeSTOP()
        {
            await SketchEnCours.Execute(TACHE.STOP);
        }
        protected override async void executeContinue()
        {
            await SketchEnCours.Execute(TACHE.CONTINUE);
        }
        protected override void executeEffacerData()
        {
            foreach (Courbe c in courbes)
            {
                c.Curve.Clear();
            }
        }
        #endregion

        #region Traitement des messages reçus
        protected override void traiteMessageDevice(MessageDevice msg)
        {
            if (msg.Action == ACTION.Ajouter)
            {
                Courbe nouvelle = new Courbe { ID = msg.Device.DeviceID, Legende = msg.Device.Name + " (" + msg.Device.DeviceID + ")" };
                courbes.Add(nouvelle);
                Capteurs.Add(msg.Device);
                if (msg.Device.DrawCurveY)
                    CourbesY.Add(nouvelle);
                return;
            }
            Courbe courbe = courbeDe(msg.Device);
            // Un message sur un capteur absent de la page est ignoré
            if (courbe == null)
                return;
            switch (msg.Action)
            {
                case ACTION.Supprimer:
                    courbes.Remove(courbe);
                    Capteurs.Remove(msg.Device);
                    CourbesY.Remove(courbe);
                    CourbesYY.Remove(courbe);
                    break;
                case ACTION.DeviceDrawY:
                    if (!CourbesY.Contains(courbe))
                        CourbesY.Add(courbe);
                    break;
                case ACTION.DeviceNotDrawY:
                    CourbesY.Remove(courbe);
                    break;
                case ACTION.DeviceDrawYY:
                    if (!CourbesYY.Contains(courbe))
                        CourbesYY.Add(courbe);
                    break;
                case ACTION.DeviceNotDrawYY:
                    CourbesYY.Remove(courbe);
                    break;
            }
        }

        /// <summary>
        /// Board lines: "&lt;board&gt;:DATA:TIME:&lt;ms&gt;:&lt;tag&gt;:&lt;value&gt;:…" gives each
        /// sensor of that tag a point at the sketch's XValue; other lines only feed the sketch.
        /// </summary>
        protected override void traiteMessageData(InputItem inputItem)
        {
            string[] vars = inputItem.Msg.Split(':');
            if (inputItem.Error || vars.Length < 4)
                return;
            SketchEnCours.ParseInputData(inputItem.Msg);
            if (vars[1] != "DATA")
                return;
            for (int i = 2; i + 1 < vars.Length; i += 2)
            {
                foreach (Device.Device d in Capteurs.Where(c => c.Tag == vars[i]))
                {
                    ReponseInfo reponse = d.TraiteData(vars[i + 1]);
                    if (reponse.ReponseType == ReponseType.DATA)
                        courbeDe(d)?.Add(SketchEnCours.XValue, reponse.Valeur);
                }
            }
            sendToSauvegarde(ACTION.WriteLog, string.Join(":", vars, 1, vars.Length - 1));
        }

        private Courbe courbeDe(Device.Device device)
        {
            return courbes.FirstOrDefault(c => c.ID == device.DeviceID);
        }

        private void sendToSauvegarde(ACTION action, string msg)
        {
            Messenger.Default.Send(new GenericMessage<Message>(new Message("", action, localCible, CIBLE.PageSauvegarde, msg)));
        }
        #endregion
    }
}
