/*
 * Base for the page view models: each page is built for one CIBLE target, listens on the default
 * MvvmLight messenger for four message kinds, and passes on only those addressed to its target to
 * protected virtual handlers that derived pages override. It also holds shared bindable state (the
 * sensor and pump collections and the cursor), exposes two commands whose actions subclasses
 * supply through virtual methods, and records when the page was last loaded.
 */
using Device;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Arduino;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace ChimPhySI.ViewModel
{
    public abstract class PageBaseViewModel : ViewModelBase
    {
        protected CIBLE localCible;
        /// <summary>
        /// Lock handed to WPF for the Capteurs collection; code that changes that collection off
        /// the UI thread must take it.
        /// </summary>
        protected readonly object _deviceCollectionLock = new object();
        public string DevicesPropertyName = "Devices";
        protected ObservableCollection<Device.Device> _devices = new ObservableCollection<Device.Device>();
        public string CursorPropertyName = "Cursor";
        private Cursor _cursor = Cursors.Arrow;

        protected Queue<InputItem> inputQueue = null;

        protected TaskCompletionSource<bool> tcs;
        protected CancellationTokenSource cts;
        protected bool waitEndInput;
        protected DateTime dateStarted;

        protected RelayCommand executeEffacerDataImpl;
        protected RelayCommand executeContinueImpl;

        /// <summary>
        /// initCommands and initMessages are virtual and run here, so a derived override executes
        /// before the derived constructor body; it can rely on its field initializers but not on
        /// anything that constructor sets.
        /// </summary>
        public PageBaseViewModel(CIBLE cible)
        {
           
            localCible = cible;
            Pompes = new ObservableCollection<Device.Device>();
            inputQueue = new Queue<InputItem>();
            initCommands();
            initMessages();
        }

        public virtual void OnUnLoaded()
        {

        }

        /// <summary>
        /// Derived overrides that do not call this leave dateStarted unchanged.
        /// </summary>
        public virtual void OnLoaded()
        {
            dateStarted = DateTime.Now;
        }

        public ICommand EffacerData
        {
            get
            {
                return executeEffacerDataImpl;
            }
        }

        public ICommand Continue
        {
            get
            {
                return executeContinueImpl;
            }
        }

        protected virtual void initCommands()
        {
            executeEffacerDataImpl = new RelayCommand(executeEffacerData);
            executeContinueImpl = new RelayCommand(executeContinue);
        }

        protected virtual void executeEffacerData()
        {

        }

        protected virtual async void executeContinue()
        {

        }

        /// <summary>
        /// Every instance registers for all four message types, so each page sees every broadcast;
        /// the private handlers below drop those whose Destination is another target.
        /// </summary>
        protected virtual void initMessages()
        {

            Messenger.Default.Register<GenericMessage<Message>>(this, traiteMessage);
            Messenger.Default.Register<GenericMessage<MessageData>>(this, traiteMessageData);
            Messenger.Default.Register<GenericMessage<MessageDevice>>(this, traiteMessageDevice);
            Messenger.Default.Register<GenericMessage<MessageCommandeFromDevice>>(this, traiteCommandeFromDevice);
        }

        protected void sendMessage(string id, string message)
        {
            // Every outgoing message is addressed to the PageConnexion target with this page as the
            // source.
            Messenger.Default.Send(new GenericMessage<Message>(new Message(id, ACTION.Envoyer, localCible, CIBLE.PageConnexion, message)));
        }

        /// <summary>
        /// Handlers come in pairs: this private one unwraps the GenericMessage, filters on
        /// Destination and calls the protected virtual overload of the same name; the data handler
        /// passes on only the InputItem.
        /// </summary>
        private void traiteMessage(GenericMessage<Message> param)
        {
            if (param.Content.Destination == localCible)
            {
                traiteMessage(param.Content);
            }
        }

        protected virtual void traiteMessage(Message msg)
        {

        }

        private void traiteMessageData(GenericMessage<MessageData> param)
        {
            if (param.Content.Destination == localCible)
            {
                traiteMessageData(param.Content.InputItem);
            }
        }

        protected virtual void traiteMessageData(InputItem inputItem)
        {
          
        }

        private void traiteMessageDevice(GenericMessage<MessageDevice> param)
        {
            if (param.Content.Destination == localCible)
            {
                traiteMessageDevice(param.Content);
            }
        }

        protected virtual void traiteMessageDevice(MessageDevice msg)
        {
           
        }

        private void traiteCommandeFromDevice(GenericMessage<MessageCommandeFromDevice> param)
        {
            if (param.Content.Destination == localCible)
            {
                traiteCommandeFromDevice(param.Content);
            }
        }

        protected virtual void traiteCommandeFromDevice(MessageCommandeFromDevice msg)
        {
           
        }

        public ObservableCollection<Device.Device> Capteurs
        {
            get
            {
                return _devices;
            }
            set
            {
                Set(ref _devices, value);
                // Each collection assigned here is registered for cross-thread change
                // notifications guarded by _deviceCollectionLock.
                BindingOperations.EnableCollectionSynchronization(_devices, _deviceCollectionLock);
            }
        }

        /// <summary>
        /// Created empty in the constructor; unlike Capteurs, it raises no change notification when
        /// replaced.
        /// </summary>
        public ObservableCollection<Device.Device> Pompes { get; set; }

        public Cursor Cursor
        {
            get
            {
                return _cursor;
            }
            set
            {
                Set(ref _cursor, value);
            }
        }
    }
}
