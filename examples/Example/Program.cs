// Uses the library as a caller would. Usage: Example HOST PORT
using System;
using System.Text;
using SeedTCPlibv8;

namespace Example
{
	/// <summary>
	/// Handlers are attached before StartDeviceAnnounceService so that datagrams arriving right
	/// after the start already have a subscriber. The lambdas spell out their parameter types
	/// because the delegates take the message by ref.
	/// </summary>
	internal static class Program
	{
		private static void Main(string[] args)
		{
			string Host = args[0];
			int Port = int.Parse(args[1]);
			var Seed = new mSeedTCP();
			// Init comes before slot 0 is used by Connect, WriteCommand, ReadCommandResponse and
			// Disconnect.
			Console.WriteLine("Init: " + Seed.Init(1));
			Console.WriteLine("HostAddresses: " + string.Join(", ", Seed.HostAddresses()));
			string[] HostList = new[] {Host};
			// The true argument makes Scan return the found hosts directly. The tests show that
			// false returns "SCAN_IN_PROGRESS" instead and delivers the list through ScanResponse.
			Console.WriteLine("Scan found: " + string.Join(", ", Seed.Scan(ref HostList, Port, 500, true)));
			Console.WriteLine("Connect: " + Seed.Connect(0, Host, Port, 1000));
			byte[] Cmd = Encoding.ASCII.GetBytes("STATUS?");
			Console.WriteLine("WriteCommand: " + Seed.WriteCommand(0, ref Cmd));
			// The buffer is sized to the command because an echoing device, such as DeviceStub,
			// replies with the same length.
			byte[] Answer = new byte[Cmd.Length];
			int Code = Seed.ReadCommandResponse(0, ref Answer, 1000);
			Console.WriteLine("ReadCommandResponse: " + Code + ", answer: " + Encoding.ASCII.GetString(Answer));
			Console.WriteLine("Disconnect: " + Seed.Disconnect(0));

			var Udp = new SeedUDP();
			Udp.DeviceAnnounce += (string From, ref byte[] Msg, byte IsReachable) =>
				Console.WriteLine("DeviceAnnounce: " + From + ", " + BitConverter.ToString(Msg) + ", IsReachable " + IsReachable);
			Udp.UDP_MsgReceived += (string From, ref byte[] Msg) =>
				Console.WriteLine("UDP_MsgReceived: " + From + ", " + BitConverter.ToString(Msg));
			Console.WriteLine("StartDeviceAnnounceService: " + Udp.StartDeviceAnnounceService());
			// Keeps the service listening for three seconds, so a once-a-second announcer is heard
			// a few times before the stop.
			Seed.msWait(3000);
			Console.WriteLine("StopDeviceAnnounceService: " + Udp.StopDeviceAnnounceService());
		}
	}
}
