/*
 * Runs a titration in which the X axis is the volume added, in mL. job loops asynchronously. On GO
 * it resets the volume and requests a measurement. On CONTINUE it raises XMax by VolumeReprise.
 * Each pass sends a motor command for VolumeIncrement and then requests a measurement, and each
 * request waits until ParseInputData reports the matching DONE reply. A 5 s timeout or a failure
 * ends the loop, and STOP is then executed.
 */
using System;
using System.Xml.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace ChimPhySI.Model
{
    public class Sketch_DefautTitrage : Sketch
    {
        public Sketch_DefautTitrage() : base("Titrage", "Volume")
        {
            XLabel = "V (mL)";
            _xMax = 20;
        }
        
        double _delai;
        /// <summary>
        /// Completed by an INFO:M1:DONE reply, which signals that the motor has finished.
        /// </summary>
        TaskCompletionSource<bool> tcsStepV;
        /// <summary>
        /// Completed by an INFO:DATA:DONE reply, which signals that the measurement has finished.
        /// </summary>
        TaskCompletionSource<bool> tcsStepM;
        CancellationTokenSource cts;

        double _volumeIncrement = 1;
        public string VolumeIncrementPropertyName = "VolumeIncrement";
        public double VolumeIncrement
        {
            get { return _volumeIncrement; }
            set { Set(ref _volumeIncrement, value, VolumeIncrementPropertyName); }
        }

        double _volumeReprise = 10;
        public string VolumeReprisePropertyName = "VolumeReprise";
        public double VolumeReprise
        {
            get { return _volumeReprise; }
            set { Set(ref _volumeReprise, value, VolumeReprisePropertyName); }
        }

        public string DelaiPropertyName = "Delai";
        public double Delai
        {
            get { return _delai; }
            set { Set(ref _delai, value, DelaiPropertyName); }
        }

        double _volumeParTour = 1;
        public string VolumeParTourPropertyName = "VolumeParTour";
        public double VolumeParTour
        {
            get { return _volumeParTour; }
            set { Set(ref _volumeParTour, value, VolumeParTourPropertyName); }
        }

        protected override async void job(TACHE tache)
        {
            bool completed = true;
            switch (tache)
            {
                case TACHE.GO:
                    XValue = 0;
                    completed = await step("O_FB", false, 5000);
                    break;
                case TACHE.CONTINUE:
                    XMax += VolumeReprise;
                    break;
            }
            // Runs until the volume reaches XMax or a step returns false. With XMax 20 and an
            // increment of 1 this makes 20 motor steps, each followed by a measurement.
            while (XValue < XMax & completed)
            {
                // The turn count is VolumeIncrement / VolumeParTour; 0.5 mL at 1 mL per turn gives
                // "M1:TOUR:0.5:20:R".
                string command = "M1:TOUR:" + (VolumeIncrement / VolumeParTour).ToString() + ":" + 20 + ":R";
                // double.ToString uses the current culture, which may write a comma as the decimal
                // separator; the device command needs a dot.
                command = command.Replace(',', '.');
                completed = await step(command, true, 5000);
                if (completed)
                {
                    completed = await step("O_FB", false, 5000);
                }
            }
            Execute(TACHE.STOP);

        }

        private async Task<bool> step(string command, bool flagVolume, int milliSecondesTimeOut)
        {
            bool completed = true;

            if (flagVolume)
            {
                // The completion source is created before the command is sent, so a reply that
                // arrives at once still finds it.
                tcsStepV = new TaskCompletionSource<bool>();
            } 
            else
            {
                tcsStepM = new TaskCompletionSource<bool>();
            }
            // When the timeout runs out, the wait below ends with false.
            cts = new CancellationTokenSource(milliSecondesTimeOut);
            try
            {
                cts.Token.ThrowIfCancellationRequested();
                // Captured in a local so the timeout callback still reaches this step's source
                // after the finally block nulls the fields.
                TaskCompletionSource<bool> tcsStep = flagVolume ? tcsStepV : tcsStepM;
                cts.Token.Register(() => tcsStep.TrySetResult(false));

                sendMessage(command);
                
                if (flagVolume)
                {
                    await tcsStepV.Task;
                    completed = tcsStepV.Task.Result;
                }
                else
                {
                    await tcsStepM.Task;
                    completed = tcsStepM.Task.Result;
                }
            }
            catch (OperationCanceledException)
            {
                completed = false;
            }
            catch (Exception)
            {
                completed = false;
            }
            finally
            {
                // Both fields are cleared, so a DONE reply that arrives late hits null and the ?.
                // calls in ParseInputData ignore it.
                tcsStepV = null;
                tcsStepM = null;
            }
            return completed;
        }

        public override void ParseInputData(string data)
        {
            string[] vars = data.Split(':');
            // Expects messages such as "x:INFO:M1:DONE" or "x:INFO:DATA:DONE"; anything else is
            // ignored.
            switch (vars[1])
            {
                case "INFO":
                    switch (vars[2])
                    {
                        case "DATA":
                            if (vars[3] == "DONE")
                            {
                                tcsStepM?.TrySetResult(true);
                            }
                            break;
                        case "M1":
                            if (vars[3] == "DONE")
                            {
                                tcsStepV?.TrySetResult(true);
                                // The volume advances only when the motor confirms, not when a
                                // step times out.
                                XValue += VolumeIncrement;
                            }
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
