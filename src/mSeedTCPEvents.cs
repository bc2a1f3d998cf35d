/*
 * COM source interface for mSeedTCP; ScanResponse delivers the scan's host list.
 */
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace SeedTCPlibv8
{
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface mSeedTCPEvents
	{
		[DispId(1)]
		void ScanResponse(ref string[] HostFound);
	}
}
