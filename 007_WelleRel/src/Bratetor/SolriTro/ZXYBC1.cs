namespace Bratetor.SolriTro
{
	public class ZXYBC1 : ButtonController
	{
		public ZXYBC1()
		{
			commsPort = new CommsPortUSB();
			BasicSetup_isSupported = false;
			IntegrationTests_isSupported = false;
		}

        public bool IsInFailsafe()
        {
            ushort failsafeBits = GetStatusValue(9).Value;
            if ((failsafeBits & (1 << 2)) != 0 || (failsafeBits & (1 << 6)) != 0 || (failsafeBits & (1 << 10)) != 0 || (failsafeBits & (1 << 14)) != 0)
            {
                return true;
            }
            return false;
        }
        private readonly ushort minimumAcceptableVoltage = 23000;
        private readonly ushort maximumAcceptableVoltage = 25000;
        /// <summary>
        /// BC1 Failsafe also triggers with a low 24V supply. So we need to check what 
        /// triggered the failsafe and then check the voltage has had time to rise enough.
        /// </summary>
        public bool IsInFailsafe_24V()
        {
            if (IsInFailsafe())
            {
                ushort supplyVoltage = GetStatusValue(12).Value;
                
                if (supplyVoltage < minimumAcceptableVoltage || supplyVoltage > maximumAcceptableVoltage)
                {
                    return true;
                }
            }
            return false;
        }

        public override void commsPort_RawPacket(object sender, RawDataPacketEventArgs e)
        {
            OnRawDataPacketEvent(e);
        }

        // A button controller reports key presses, not touches.
        public override bool isTouched()
        {
            return false;
        }
    }
}
