/*
 * Dispatch interfaces that COM clients call: _mSeedTCP for the connection table and scan, _SeedUDP
 * for the announce service. Each DispId from 1 to 14 is used once across these and the two event
 * interfaces.
 */
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;

namespace SeedTCPlibv8
{
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _mSeedTCP
	{
		[DispId(2)]
		int Init(int MaxNrConnections);
		[DispId(3)]
		string[] Scan(ref string[] HostList, int Port, int msTimeout, bool Blocking);
		[DispId(4)]
		int Connect(int ConnectionIndex, string Host, int Port, int msTimeout);
		[DispId(5)]
		int WriteCommand(int ConnectionIndex, ref byte[] cmdBuf);
		[DispId(6)]
		int ReadCommandResponse(int ConnectionIndex, ref byte[] cmdBuf, int msTimeout);
		[DispId(7)]
		int Disconnect(int ConnectionIndex);
		[DispId(8)]
		bool IsConnected(int ConnectionIndex);
		[DispId(9)]
		string[] HostAddresses();
		[DispId(13)]
		int msWait(int ms);
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _SeedUDP
	{
		[DispId(11)]
		int StartDeviceAnnounceService();
		[DispId(12)]
		int StopDeviceAnnounceService();
	}
}
