/*
 * Tests the default sketches by listening on Messenger.Default, which the sketches use to send
 * their board commands. Each test resets that messenger and records every message into envoyes.
 * Tests run one at a time because the default messenger is shared static state. Titration tests
 * put a fake board in the same messenger that answers DONE to each command, or leave it silent to
 * reach the step timeout. Time tests feed lines straight to ParseInputData and read XValue.
 */
using ChimPhySI.Model;
using Device;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ChimPhySI.Tests
{
    /// <summary>
    /// The sketches talk to the board through Messenger.Default; each test starts a new one and
    /// records what is sent to PageConnexion.
    /// </summary>
    public class SketchTests
    {
        private readonly List<Message> envoyes = new List<Message>();

        public SketchTests()
        {
            // Reset drops the recipients and sketch state left by earlier tests, so envoyes holds
            // only this test's messages.
            Messenger.Reset();
            Messenger.Default.Register<GenericMessage<Message>>(this, m => envoyes.Add(m.Content));
        }

        private List<string> commandes()
        {
            // Only the command text is compared; Action, Source and Destination are checked
            // separately where they matter.
            return envoyes.ConvertAll(m => m.Msg);
        }

        [Fact]
        public async Task GoThenStop_SendsCommandsToTheBoardLink()
        {
            Sketch sketch = new Sketch_DefautTemps();

            Task<bool> run = sketch.Execute(TACHE.GO);
            // GO stays pending until STOP is sent, so STOP must be issued before awaiting run.
            Assert.False(run.IsCompleted);
            Assert.True(await sketch.Execute(TACHE.STOP));

            Assert.True(await run);
            Assert.Equal(new[] { "GO", "S" }, commandes());
            Assert.All(envoyes, m =>
            {
                Assert.Equal(ACTION.Envoyer, m.Action);
                Assert.Equal(CIBLE.PageConnexion, m.Destination);
                Assert.Equal(CIBLE.PageAcquisition, m.Source);
            });
        }

        [Theory]
        [InlineData(UniteTemps.min, 1.5)]
        [InlineData(UniteTemps.us, 90000000)]
        public void Temps_ReadsTheTimeOfADataLineInTheChosenUnit(UniteTemps unite, double attendu)
        {
            Sketch_DefautTemps sketch = new Sketch_DefautTemps { UniteTemps = unite };

            // TIME 90000 is read as milliseconds: in min that gives 90000 / 60000 = 1.5, and in us
            // it gives 90000000.
            sketch.ParseInputData("1:DATA:TIME:90000:T:21.5");

            Assert.Equal(attendu, sketch.XValue);
            // An INFO line, even with a TIME field, must leave XValue unchanged.
            sketch.ParseInputData("1:INFO:TIME:1000");
            Assert.Equal(attendu, sketch.XValue);
        }

        /// <summary>
        /// Stands for the board: answers each titration command at once, inside the recipient,
        /// which is kept alive since the Messenger holds a closure only weakly.
        /// </summary>
        private Sketch_DefautTitrage titrageAvecCarte()
        {
            // With XMax 3 and a 1.5 step, two pump steps reach the end, and VolumeReprise 3 makes
            // CONTINUE aim for 6.
            Sketch_DefautTitrage sketch = new Sketch_DefautTitrage { XMax = 3, VolumeIncrement = 1.5, VolumeParTour = 1, VolumeReprise = 3 };
            Messenger.Default.Register<GenericMessage<Message>>(this, m =>
            {
                if (m.Content.Msg == "O_FB")
                    sketch.ParseInputData("1:INFO:DATA:DONE");
                else if (m.Content.Msg.StartsWith("M1:TOUR"))
                    sketch.ParseInputData("1:INFO:M1:DONE");
            }, true);
            return sketch;
        }

        [Fact]
        public async Task Titrage_AddsVolumeUntilXMaxThenStops()
        {
            Sketch_DefautTitrage sketch = titrageAvecCarte();

            await sketch.Execute(TACHE.GO);

            Assert.Equal(new[] { "O_FB", "M1:TOUR:1.5:20:R", "O_FB", "M1:TOUR:1.5:20:R", "O_FB", "S" }, commandes());
            Assert.Equal(3, sketch.XValue);
        }

        [Fact]
        public async Task Titrage_WithNoAnswerFromTheBoard_StopsAfterTheStepTimeout()
        {
            Sketch_DefautTitrage sketch = new Sketch_DefautTitrage();
            TaskCompletionSource<bool> stop = new TaskCompletionSource<bool>();
            Messenger.Default.Register<GenericMessage<Message>>(this, m =>
            {
                if (m.Content.Msg == "S")
                    stop.TrySetResult(true);
            }, true);

            Task<bool> run = sketch.Execute(TACHE.GO);

            // The run passes only if "S" arrives within 15 seconds; otherwise the delay finishes
            // first and Assert.Same fails.
            Assert.Same(stop.Task, await Task.WhenAny(stop.Task, Task.Delay(15000)));
            // With no DONE answer, no pump step is sent after the first O_FB.
            Assert.Equal(new[] { "O_FB", "S" }, commandes());
        }

        [Fact]
        public async Task Titrage_ContinueGoesOnToXMaxPlusVolumeReprise()
        {
            Sketch_DefautTitrage sketch = titrageAvecCarte();
            await sketch.Execute(TACHE.GO);
            // Clearing keeps only the commands sent by CONTINUE.
            envoyes.Clear();

            await sketch.Execute(TACHE.CONTINUE);

            Assert.Equal(new[] { "M1:TOUR:1.5:20:R", "O_FB", "M1:TOUR:1.5:20:R", "O_FB", "S" }, commandes());
            Assert.Equal(6, sketch.XValue);
            // CONTINUE raises XMax by VolumeReprise: 3 + 3 = 6.
            Assert.Equal(6, sketch.XMax);
        }
    }
}
