using System.Collections.Generic;
using Bratetor.SolriTro;
using Xunit;

namespace Bratetor.Tests
{
    // Framing of the application protocol: requests built by ProtocolPacketTX, replies parsed by CommsPort.
    public class ProtocolFramingTests
    {
        // Feeds bytes straight into CommsPort's receive state machine, as the USB and serial ports do.
        class ReceivingPort : CommsPort
        {
            public readonly List<ProtocolPacketRX> Received = new List<ProtocolPacketRX>();
            public ReceivingPort() { protocolPacketEvent += (s, e) => Received.Add(e); }
            public void Receive(params byte[] data) { ExtractApplicationProtocolData(data); }
            public override bool OpenPort(CommsPortMode newCommsPortMode, string newDeviceDetails) { return true; }
            public override void ClosePort() { }
            public override bool FlushQueues() { return true; }
            public override string GetCommsSerialNumber() { return ""; }
            protected override bool SendApplicationPacketWorker(ProtocolPacketTX Packet) { return true; }
            protected override bool SendBootloaderPacketWorker(byte[] Buffer) { return true; }
        }

        [Fact]
        public void RequestFrameHasLengthTypeCodePayloadCrcAndEtx()
        {
            ProtocolPacketTX p = new ProtocolPacketTX(MsgCode.GET_CONFIG_PARAM_VALUE);
            p.AddByte(5);
            p.FinalizePacket();

            byte[] expected = { 0x02, 0x06, 0x66, 0x4E, 0x05, 0x34, 0x70, 0x03 };
            Assert.Equal(expected.Length, p.frameLength);
            Assert.Equal(expected, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(p.RawPacketBuffer, p.frameLength)));
        }

        [Fact]
        public void ReplyWithGoodCrcIsParsedAndBadCrcIsRefused()
        {
            ReceivingPort port = new ReceivingPort();
            port.Receive(0x02, 0x08, 0x6A, 0x4E, 0x05, 0x34, 0x12, 0x24, 0x8E, 0x03);

            ProtocolPacketRX rx = Assert.Single(port.Received);
            Assert.True(rx.CRCPassed);
            Assert.Equal(PacketType.SlaveResponse, rx.Type);
            Assert.Equal(MsgRpt.GET_CONFIG_PARAM_VALUE, rx.Command);
            Assert.Equal(5, rx.GetByte());
            Assert.Equal(0x1234, rx.GetShort());

            port.Received.Clear();
            port.Receive(0x02, 0x08, 0x6A, 0x4E, 0x05, 0x35, 0x12, 0x24, 0x8E, 0x03);
            Assert.False(Assert.Single(port.Received).CRCPassed);
        }
    }
}
