/*
 * Checks that connecting an ArduinoCarte at 115200 baud to a port that does not exist returns
 * false with an "Erreur : " message and leaves it disconnected.
 */
using Arduino;
using System.Threading.Tasks;
using Xunit;

namespace ChimPhySI.Tests
{
    public class ArduinoCarteTests
    {
        [Fact]
        public async Task Connecte_OnAMissingPort_ReportsTheErrorAndStaysDisconnected()
        {
            ArduinoCarte carte = new ArduinoCarte();

            var ret = await carte.Connecte(115200, "/dev/ttyChimPhySI_absent");

            Assert.False(ret.Item1);
            Assert.StartsWith("Erreur : ", ret.Item2);
            Assert.False(carte.Connected);
        }
    }
}
