using Arduino;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using System;
namespace ChimPhySI.ViewModel
{
    public partial class PageConnexionViewModel : PageBaseViewModel
    {
        /// <summary>
        /// Board output arrives as InputItem messages on the serial port's thread and is handled by
        /// parseInputItem on the UI thread.
        /// </summary>
        protected override void initMessages()
        {
            base.initMessages();
            Messenger.Default.Register<GenericMessage<InputItem>>(this, traiteInputMessage);

        }
        protected void traiteInputMessage(GenericMessage<InputItem> message)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() => parseInputItem(message.Content));
        }
        /// <summary>
        /// Forwards a device screen's command to the board and remembers that screen as the
        /// destination of the board's replies.
        /// </summary>
        protected override async void traiteMessage(Device.Message message)
        {
            if (message.Action == Device.ACTION.Envoyer)
            {
                try
                {
                    this.cibleFeedBack=message.Source;
                    // A send failure is swallowed, so the requesting screen simply gets no reply.
                    Carte.Send(message.Msg);
                }
                catch(Exception)
                {

                }
            }
        }
        protected override void traiteCommandeFromDevice(Device.MessageCommandeFromDevice msg)
        {
            base.traiteCommandeFromDevice(msg); 
            // Replies to a command coming from a device are sent to the acquisition page.
            this.cibleFeedBack = Device.CIBLE.PageAcquisition;
            Carte.Send(msg.Commande);
        }

    }
}
