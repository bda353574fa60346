/*
 * Sequential struct of four int indices, packed with ADL.ADL_DEFAULT_PACK_SIZE, laid out for
 * passing by value across interop.
 */
namespace ATI.ADL
{
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential, Pack = ADL.ADL_DEFAULT_PACK_SIZE,
		CharSet = CharSet.Unicode)]
	internal struct ADLDisplayID
	{
		internal int DisplayLogicalIndex;
		internal int DisplayPhysicalIndex;
		internal int DisplayLogicalAdapterIndex;
		internal int DisplayPhysicalAdapterIndex;
	}
}
