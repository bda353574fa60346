namespace ATI.ADL
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// ADL's ADLFanSpeedValue: a fan speed in the unit iSpeedType names (percent or RPM).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ADLFanSpeed
	{
		internal int iSize;
		internal int iSpeedType;
		internal int iFanSpeed;
		internal int iFlags;
	}
}
