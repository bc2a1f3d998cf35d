// A stand-in for a device, not a device's firmware: it lets the library be tried on this machine.
// Given a TCP port, it listens on 127.0.0.1 at that port and sends every command back as it
// receives it. Once a second it sends an announcement and an address request (first byte 255)
// to 127.0.0.1:10002. It runs until it is stopped.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DeviceStub
{
	internal static class Program
	{
		private static void Main(string[] args)
		{
			var Listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
			Listener.Start();
			new Thread(Announce) {IsBackground = true}.Start();
			while (true)
			{
				var Client = Listener.AcceptTcpClient();
				new Thread(() => Echo(Client)) {IsBackground = true}.Start();
			}
		}

		private static void Echo(TcpClient Client)
		{
			using (Client)
			{
				var Stream = Client.GetStream();
				var Buf = new byte[1024];
				int Count;
				try
				{
					while ((Count = Stream.Read(Buf, 0, Buf.Length)) > 0)
						Stream.Write(Buf, 0, Count);
				}
				catch (Exception ex)
				{
				}
			}
		}

		private static void Announce()
		{
			using (var Udp = new UdpClient())
			{
				while (true)
				{
					Udp.Send(new byte[] {1, 83, 68}, 3, "127.0.0.1", 10002);
					Udp.Send(new byte[] {255, 0}, 2, "127.0.0.1", 10002);
					Thread.Sleep(1000);
				}
			}
		}
	}
}
