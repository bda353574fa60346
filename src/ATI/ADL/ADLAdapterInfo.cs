/*
 * Mirrors one native adapter record field for field: Sequential layout keeps declaration order,
 * and each ByValTStr becomes an inline block of ADL_MAX_PATH ANSI bytes. With nine ints and six
 * strings, the marshaled size is 9 × 4 + 6 × 256 = 1572 bytes per entry.
 */
namespace ATI.ADL
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// One adapter entry as ADL_Adapter_AdapterInfo_Get fills it; the strings are ANSI.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct ADLAdapterInfo
	{
		internal int Size;
		internal int AdapterIndex;
		/// <summary>
		/// A ByValTStr field keeps a terminating null inside its 256 bytes, so at most 255
		/// characters arrive, cut at the first null.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = ADL.ADL_MAX_PATH)]
		internal string UDID;
		internal int BusNumber;
		internal int DriverNumber;
		internal int FunctionNumber;
		internal int VendorID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = ADL.ADL_MAX_PATH)]
		internal string AdapterName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = ADL.ADL_MAX_PATH)]
		internal string DisplayName;
		internal int Present;
		internal int Exist;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = ADL.ADL_MAX_PATH)]
		internal string DriverPath;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = ADL.ADL_MAX_PATH)]
		internal string DriverPathExt;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = ADL.ADL_MAX_PATH)]
		internal string PNPString;
		internal int OSDisplayIndex;
	}
}
