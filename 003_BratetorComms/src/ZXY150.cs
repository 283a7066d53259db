/*
 * Sets up the ZXY150 as a multi-touch controller on a new USB comms port, with both wire counts
 * zero.
 */
using System.Windows.Forms;
using Bratetor.Utils;

namespace Bratetor.Comms
{
	public class ZXY150 : MultiTouchController
	{
		public ZXY150()
        {
            this.commsPort = new CommsPortUSB();
			NumberOfWiresX = 0;
			NumberOfWiresY = 0;
            BasicSetup_isSupported = true;
			IntegrationTests_isSupported = true;
		}
	} //ZXY150
}
