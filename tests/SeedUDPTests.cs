/*
 * Checks that StartDeviceAnnounceService raises DeviceAnnounce for a datagram starting with 1 and
 * UDP_MsgReceived for one starting with 255, both sent to port 10002. After
 * StopDeviceAnnounceService, neither event fires. The handlers copy their arguments into locals
 * and set events that the test thread waits on.
 */
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace SeedTCPlibv8.Tests
{
	public class SeedUDPTests
	{
		[Fact]
		public void ServiceRaisesAnnouncesAndMessagesUntilStopped()
		{
			var Udp = new SeedUDP();
			string AnnounceHost = null;
			byte[] AnnounceMsg = null;
			// Starts at 9, not 0, so the later check for 1 proves that the handler wrote it.
			byte Reachable = 9;
			var Announced = new ManualResetEventSlim();
			Udp.DeviceAnnounce += (string Host, ref byte[] Msg, byte IsReachable) =>
			{
				AnnounceHost = Host;
				AnnounceMsg = Msg;
				Reachable = IsReachable;
				Announced.Set();
			};
			byte[] ReceivedMsg = null;
			var Received = new ManualResetEventSlim();
			Udp.UDP_MsgReceived += (string Host, ref byte[] Msg) =>
			{
				ReceivedMsg = Msg;
				Received.Set();
			};

			using (var Sender = new UdpClient())
			{
				// The service starts before the first send, so the datagram isn't sent while
				// nothing listens on 10002.
				Assert.Equal(0, Udp.StartDeviceAnnounceService());
				Sender.Send(new byte[] {1, 2}, 2, "127.0.0.1", 10002);
				Assert.True(Announced.Wait(10000));
				Assert.Equal("127.0.0.1", AnnounceHost);
				Assert.Equal(new byte[] {1, 2}, AnnounceMsg);
				Assert.Equal(1, Reachable);

				Sender.Send(new byte[] {255, 7}, 2, "127.0.0.1", 10002);
				Assert.True(Received.Wait(10000));
				Assert.Equal(new byte[] {255, 7}, ReceivedMsg);

				Assert.Equal(0, Udp.StopDeviceAnnounceService());
				Announced.Reset();
				Received.Reset();
				Sender.Send(new byte[] {1, 2}, 2, "127.0.0.1", 10002);
				Sender.Send(new byte[] {255, 7}, 2, "127.0.0.1", 10002);
				// This one-second wait also gives the 255 datagram time to arrive, so Received
				// only needs an IsSet check.
				Assert.False(Announced.Wait(1000));
				Assert.False(Received.IsSet);
			}
		}
	}
}
