/*
 * Listens on UDP port 10002 for device datagrams and raises one of two events for each.
 * StartDeviceAnnounceService binds the socket and starts a receive loop, in which MsgReceived
 * handles one datagram and then rearms the receive. StopDeviceAnnounceService closes the socket,
 * which ends the loop at the next failed receive.
 */
using Microsoft.VisualBasic;
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace SeedTCPlibv8
{
	[ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(SeedUDPEvents))]
	public class SeedUDP : _SeedUDP
	{
		public event DeviceAnnounceEventHandler DeviceAnnounce;
		public delegate void DeviceAnnounceEventHandler(string Host, ref byte[] Msg, byte IsReachable);
		public event UDP_MsgReceivedEventHandler UDP_MsgReceived;
		public delegate void UDP_MsgReceivedEventHandler(string Host, ref byte[] Msg);
		private UdpClient UdpClient;
		private IPEndPoint RemoteIpEndPoint;
		private bool IsConnected;

		public SeedUDP()
		{
			IsConnected = false;
		}

		public int StartDeviceAnnounceService()
		{
			if (!IsConnected)
			{
				try
				{
					// 10002 = SEED IMPACT Device Announce w.r.t. UDP
					RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 10002);
					UdpClient = new UdpClient();
					UdpClient.ExclusiveAddressUse = false;
					// ReuseAddress with ExclusiveAddressUse off lets other sockets bind the same
					// port.
					UdpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
					UdpClient.Client.Bind(RemoteIpEndPoint);
				}
				catch (Exception ex)
				{
					UdpClient?.Close();
					return 1;
				}

				IsConnected = true;
				UdpClient.EnableBroadcast = true;
				UdpClient.BeginReceive(MsgReceived, null);
			}

			return 0;
		}
		public int StopDeviceAnnounceService()
		{
			if (IsConnected)
			{
				try
				{
					// Cleared before Close, so a later Start can bind again even if Close throws.
					IsConnected = false;
					UdpClient.Close();
				}
				catch (Exception ex)
				{
					return 1;
				}
			}

			return 0;
		}
		
		private void MsgReceived(IAsyncResult Res)
		{
			int NrPingTrial = 0;

			var PingSender = new Ping();

			try
			{
				byte[] receiveBytes = UdpClient.EndReceive(Res, ref RemoteIpEndPoint);
				if (receiveBytes[0] == 255) // 255 used by SEED-like firmwares to request IP address
				{
					UDP_MsgReceived?.Invoke(RemoteIpEndPoint.Address.ToString(), ref receiveBytes);
				}
				else
				{
					// Each failed ping counts one trial. After the fourth failure NrPingTrial is
					// 4, which is over 3, so the device is announced with IsReachable 0. Each Send
					// waits up to 3000 ms, so this can hold the callback for about 12 seconds.
					while (true)
					{
						var reply = PingSender.Send(RemoteIpEndPoint.Address.ToString(), 3000);
						if (reply.Status == IPStatus.Success)
						{
							DeviceAnnounce?.Invoke(RemoteIpEndPoint.Address.ToString(), ref receiveBytes, 1);
							break;
						}

						NrPingTrial += 1;
						if (NrPingTrial > 3)
						{
							DeviceAnnounce?.Invoke(RemoteIpEndPoint.Address.ToString(), ref receiveBytes, 0);
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
			}
			PingSender.Dispose();
			// An empty datagram, a closed socket or a handler exception ends up in the catch
			// above; rearming here keeps the loop going until the socket is closed.
			try
			{
				UdpClient.BeginReceive(MsgReceived, null);
			}
			catch (Exception ex)
			{
			}
		}
	}
}
