using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace SeedTCPlibv8.Tests
{
	public class mSeedTCPTests
	{
		private static TcpListener StartListener()
		{
			// Port 0 makes the system choose a free port, and PortOf reads it back.
			var Listener = new TcpListener(IPAddress.Loopback, 0);
			Listener.Start();
			return Listener;
		}

		private static int PortOf(TcpListener Listener)
		{
			return ((IPEndPoint)Listener.LocalEndpoint).Port;
		}

		/// <summary>
		/// The listener is stopped at once, so connecting to this port is expected to be refused.
		/// </summary>
		private static int ClosedPort()
		{
			var Listener = StartListener();
			int Port = PortOf(Listener);
			Listener.Stop();
			return Port;
		}

		// Plays the device: answers each command with every byte plus one.
		private static void ServeOneClient(TcpListener Listener)
		{
			// Runs in a task so the test thread can connect while Accept blocks. The loop ends
			// when Read returns 0 on hang-up. For example, {1, 2, 3} is answered with {2, 3, 4},
			// and the byte cast turns 255 into 0.
			Task.Run(() =>
			{
				using (var Client = Listener.AcceptTcpClient())
				{
					var Stream = Client.GetStream();
					var Buf = new byte[256];
					int Count;
					while ((Count = Stream.Read(Buf, 0, Buf.Length)) > 0)
						Stream.Write(Buf.Take(Count).Select(b => (byte)(b + 1)).ToArray(), 0, Count);
				}
			});
		}

		[Fact]
		public void BlockingScanReturnsOnlyHostsThatAnswerAndAccept()
		{
			var Listener = StartListener();
			int Port = PortOf(Listener);
			var Seed = new mSeedTCP();
			string[] HostList = new[] {"127.0.0.2", "127.0.0.1"};
			Assert.Equal(new[] {"127.0.0.1"}, Seed.Scan(ref HostList, Port, 300, true));
			Listener.Stop();
			Assert.Equal(new[] {""}, Seed.Scan(ref HostList, Port, 300, true));
		}

		[Fact]
		public void NonBlockingScanBringsHostsThroughScanResponse()
		{
			string[] Found = null;
			var Done = new ManualResetEventSlim();
			mSeedTCP.ScanResponseEventHandler Handler = (ref string[] HostFound) =>
			{
				Found = HostFound;
				Done.Set();
			};
			// An empty list ends at once: ScanResponse must come all the same.
			for (int i = 0; i < 200; i++)
			{
				// A fresh instance for each of 200 rounds catches an event that is lost only now
				// and then.
				var Quick = new mSeedTCP();
				Quick.ScanResponse += Handler;
				Done.Reset();
				string[] NoHost = new string[0];
				Quick.Scan(ref NoHost, 1, 100, false);
				Assert.True(Done.Wait(2000), "ScanResponse lost on scan " + i);
			}

			var Listener = StartListener();
			var Seed = new mSeedTCP();
			Seed.ScanResponse += Handler;
			Done.Reset();
			string[] HostList = new[] {"127.0.0.1"};
			// The call returns at once, and the list arrives later through the handler.
			Assert.Equal(new[] {"SCAN_IN_PROGRESS"}, Seed.Scan(ref HostList, PortOf(Listener), 300, false));
			Assert.True(Done.Wait(10000));
			Assert.Equal(new[] {"127.0.0.1"}, Found);
			Listener.Stop();
		}

		[Fact]
		public void ScanSkipsAHostWhosePingCannotBeSent()
		{
			var Listener = StartListener();
			var Seed = new mSeedTCP();
			// The .invalid name never resolves. Running Scan in a task with a ten-second wait
			// turns a hang into a failure.
			string[] HostList = new[] {"no.such.host.invalid", "127.0.0.1"};
			var Scan = Task.Run(() => Seed.Scan(ref HostList, PortOf(Listener), 300, true));
			Assert.True(Scan.Wait(10000));
			Assert.Equal(new[] {"127.0.0.1"}, Scan.Result);
			Listener.Stop();
		}

		[Fact]
		public void ConnectAndDisconnectSetTheSlotState()
		{
			var Listener = StartListener();
			var Seed = new mSeedTCP();
			Assert.Equal(0, Seed.Init(2));
			// Slot 1 connects before slot 0 is touched, which shows that the slots are kept apart.
			// The failed connect to a closed port must leave slot 0 not connected.
			Assert.Equal(0, Seed.Connect(1, "127.0.0.1", PortOf(Listener), 1000));
			Assert.True(Seed.IsConnected(1));
			Assert.NotEqual(0, Seed.Connect(0, "127.0.0.1", ClosedPort(), 300));
			Assert.False(Seed.IsConnected(0));
			Assert.Equal(0, Seed.Disconnect(1));
			Assert.False(Seed.IsConnected(1));
			Listener.Stop();
		}

		[Fact]
		public void CommandGetsTheDeviceAnswerAndFailsWithoutOne()
		{
			var Listener = StartListener();
			ServeOneClient(Listener);
			var Seed = new mSeedTCP();
			Seed.Init(1);
			Assert.Equal(0, Seed.Connect(0, "127.0.0.1", PortOf(Listener), 1000));
			byte[] Cmd = {1, 2, 3};
			byte[] Answer = new byte[8];
			Assert.Equal(0, Seed.WriteCommand(0, ref Cmd));
			// Answer started with 8 bytes, yet it must equal exactly {2, 3, 4}, so the ref array
			// is expected to be replaced by one of the reply's length.
			Assert.Equal(0, Seed.ReadCommandResponse(0, ref Answer, 2000));
			Assert.Equal(new byte[] {2, 3, 4}, Answer);

			var Watch = Stopwatch.StartNew();
			// No command was sent, so there is nothing to read. The call must return 1 after about
			// the timeout, and 250 leaves room for timer slack.
			Assert.Equal(1, Seed.ReadCommandResponse(0, ref Answer, 300));
			Assert.True(Watch.ElapsedMilliseconds >= 250);

			Seed.Disconnect(0);
			Assert.Equal(1, Seed.WriteCommand(0, ref Cmd));

			// A device that hangs up gives no answer.
			Task.Run(() => Listener.AcceptTcpClient().Close());
			// The server closes the accepted connection at once, so the connect succeeds but the
			// read gets no reply and returns 1.
			Assert.Equal(0, Seed.Connect(0, "127.0.0.1", PortOf(Listener), 1000));
			Assert.Equal(1, Seed.ReadCommandResponse(0, ref Answer, 2000));
			Listener.Stop();
		}

		[Fact]
		public void HostAddressesAreIpAddresses()
		{
			var Addresses = new mSeedTCP().HostAddresses();
			Assert.NotEmpty(Addresses);
			Assert.All(Addresses, a => Assert.True(IPAddress.TryParse(a, out _)));
		}

		[Fact]
		public void MsWaitWaitsTheTimeAsked()
		{
			var Watch = Stopwatch.StartNew();
			Assert.Equal(0, new mSeedTCP().msWait(200));
			// 190 rather than 200 allows for timer resolution.
			Assert.True(Watch.ElapsedMilliseconds >= 190);
		}
	}
}
