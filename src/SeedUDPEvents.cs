/*
 * COM source interface whose methods match SeedUDP's event names, so clients receive both events.
 */
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace SeedTCPlibv8
{
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface SeedUDPEvents
	{
		[DispId(10)]
		void DeviceAnnounce(string Host, ref byte[] Msg, byte IsReachable);
		[DispId(14)]
		void UDP_MsgReceived(string Host, ref byte[] Msg);
	}
}
