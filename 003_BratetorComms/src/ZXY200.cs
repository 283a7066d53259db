/*
 * Sets up the ZXY200 as a multi-touch controller on a new USB comms port, with 80 by 48 wires.
 */
using System.Windows.Forms;
using Bratetor.Utils;

namespace Bratetor.Comms
{
	public class ZXY200 : MultiTouchController
	{
		public ZXY200()
		{
            this.commsPort = new CommsPortUSB();
			NumberOfWiresX = 80;
			NumberOfWiresY = 48;
            BasicSetup_isSupported = true;
			IntegrationTests_isSupported = true;
		}
	} //ZXY200
}
