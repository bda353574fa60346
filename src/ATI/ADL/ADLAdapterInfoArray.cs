/*
 * Declares a sequential, Unicode-charset struct whose only content is one inline array of
 * ADLAdapterInfo records.
 */
namespace ATI.ADL
{
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	internal struct ADLAdapterInfoArray
	{
		/// <summary>
		/// The array length is fixed at ADL.ADL_MAX_ADAPTERS, so a marshalled copy always holds
		/// that many records.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = ADL.ADL_MAX_ADAPTERS)]
		internal ADLAdapterInfo[] ADLAdapterInfo;
	}
}
