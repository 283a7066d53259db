/*
 * Sets up the ZXY300 controller with a USB comms port, fixed wire counts of 160 by 96, and basic
 * setup and integration tests marked as supported.
 */
namespace Bratetor.SolriTro
{
    public class ZXY300 : MultiTouchController
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ZXY300()
        {
            commsPort = new CommsPortUSB();
            NumberOfWiresX = 160;
            NumberOfWiresY = 96;

            BasicSetup_isSupported = true;          //basic setup
            IntegrationTests_isSupported = true;    //Integration tests
        }
    }
}
