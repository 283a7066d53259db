/*
 * Sets up the ZXY200 controller with a USB comms port, fixed wire counts of 80 by 48, and basic
 * setup and integration tests marked as supported.
 */
namespace Bratetor.SolriTro
{
    public class ZXY200 : MultiTouchController
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ZXY200()
        {
            commsPort = new CommsPortUSB();
            NumberOfWiresX = 80;
            NumberOfWiresY = 48;

            BasicSetup_isSupported = true;          //basic setup
            IntegrationTests_isSupported = true;    //Integration tests
        }
    }
}
