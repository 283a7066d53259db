namespace Bratetor.SolriTro
{
    public class ZXY150 : MultiTouchController
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ZXY150()
        {
            commsPort = new CommsPortUSB();
            //Not publishing, these are gotten from controller characteristics
            NumberOfWiresX = 0;
            NumberOfWiresY = 0;

            BasicSetup_isSupported = true;          //basic setup
            IntegrationTests_isSupported = true;    //Integration tests
        }
    }
}
