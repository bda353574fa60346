/*
 * Wraps the native ADL functions as cdecl delegate fields that callers invoke after a null check.
 * Each field is filled during type initialization by passing its private DllImport stub to Nacti.
 * Nacti forces the library and entry point to bind at once and turns any binding failure into
 * null. The allocator delegate is declared first, and static initializers run in textual order, so
 * it exists before ADL_Main_Control_Create, the one delegate here that takes it, can be handed it.
 * Results come back as int status codes compared against ADL_OK, with data written through ref
 * ints or caller-supplied IntPtr buffers marshaled to the ADL structs.
 */
namespace ATI.ADL
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Memory callback that ADL calls to allocate the buffers it returns.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate IntPtr ADL_Main_Memory_AllocDelegate(int size);

	/// <summary>
	/// ADL keeps the callback and calls it whenever it needs to hand back a buffer;
	/// enumConnectedAdapters is passed through as a plain int flag.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ADL_Main_Control_CreateDelegate(ADL_Main_Memory_AllocDelegate callback, int enumConnectedAdapters);
	/// <summary>
	/// Takes no arguments and, like every other entry here, returns an int status code.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ADL_Main_Control_DestroyDelegate();
	/// <summary>
	/// The adapter count comes back through the ref int, not through the return value, which is the
	/// status code.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ADL_Adapter_NumberOfAdapters_GetDelegate(ref int numAdapters);
	/// <summary>
	/// info points to memory the caller allocates, and inputSize tells ADL how many bytes it may
	/// write there, so a buffer for n entries needs n times the marshaled size of ADLAdapterInfo.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ADL_Adapter_AdapterInfo_GetDelegate(IntPtr info, int inputSize);
	/// <summary>
	/// The active state of one adapter index comes back through status as an int.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ADL_Adapter_Active_GetDelegate(int adapterIndex, ref int status);
	/// <summary>
	/// The caller passes a pointer to an ADLTemperature it marshaled, and reads the filled struct
	/// back from the same pointer.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ADL_Overdrive5_Temperature_GetDelegate(int adapterIndex, int thermalControllerIndex, IntPtr temperature);
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ADL_Overdrive5_FanSpeedInfo_GetDelegate(int adapterIndex, int thermalControllerIndex, IntPtr fanSpeedInfo);
	/// <summary>
	/// One delegate type serves both the fan speed getter and the setter, since both take an
	/// adapter, a thermal controller and a pointer to an ADLFanSpeed.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ADL_Overdrive5_FanSpeedDelegate(int adapterIndex, int thermalControllerIndex, IntPtr fanSpeedValue);
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ADL_Overdrive5_FanSpeedToDefault_SetDelegate(int adapterIndex, int thermalControllerIndex);
	/// <summary>
	/// Shared by the current activity and overdrive parameter getters; the buffer behind the
	/// pointer must match whichever struct the bound function fills.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ADL_Overdrive5_AdapterDelegate(int adapterIndex, IntPtr parameters);

	/// <summary>
	/// Binding to AMD's display library atiadlxx.dll. A function member is null when the library,
	/// or that function in it, can't be loaded, so callers test it before calling.
	/// </summary>
	internal static class ADL
	{
		/// <summary>
		/// Every entry point returns an int status, and this value marks success.
		/// </summary>
		internal const int ADL_OK = 0;
		/// <summary>
		/// Values for ADLFanSpeed.iSpeedType; the GPU panel picks its " RPM" or " %" label by
		/// comparing against the RPM value.
		/// </summary>
		internal const int ADL_DL_FANCTRL_SPEED_TYPE_PERCENT = 1;
		internal const int ADL_DL_FANCTRL_SPEED_TYPE_RPM = 2;
		/// <summary>
		/// Sets the inline length of each ByValTStr field in ADLAdapterInfo, so changing it changes
		/// that struct's marshaled size and breaks the match with the native layout.
		/// </summary>
		internal const int ADL_MAX_PATH = 256;
		internal const int ADL_MAX_ADAPTERS = 40;
		internal const int ADL_DEFAULT_PACK_SIZE = 4;

		/// <summary>
		/// Every import below names this file, so the runtime loads one library for the whole
		/// class.
		/// </summary>
		private const string Atiadlxx_FileName = "atiadlxx.dll";

		/// <summary>
		/// Held in a static field so the callback handed to ADL is never collected.
		/// </summary>
		internal static ADL_Main_Memory_AllocDelegate ADL_Main_Memory_Alloc = ADL_Main_Memory_Alloc_;

		/// <summary>
		/// Runs as part of type initialization. If the library is absent, Nacti catches the failure
		/// for each field, and every function member ends up null instead of throwing on first use.
		/// </summary>
		internal static ADL_Main_Control_CreateDelegate ADL_Main_Control_Create = Nacti<ADL_Main_Control_CreateDelegate>(NativeADL_Main_Control_Create);
		internal static ADL_Main_Control_DestroyDelegate ADL_Main_Control_Destroy = Nacti<ADL_Main_Control_DestroyDelegate>(NativeADL_Main_Control_Destroy);
		internal static ADL_Adapter_NumberOfAdapters_GetDelegate ADL_Adapter_NumberOfAdapters_Get = Nacti<ADL_Adapter_NumberOfAdapters_GetDelegate>(NativeADL_Adapter_NumberOfAdapters_Get);
		internal static ADL_Adapter_AdapterInfo_GetDelegate ADL_Adapter_AdapterInfo_Get = Nacti<ADL_Adapter_AdapterInfo_GetDelegate>(NativeADL_Adapter_AdapterInfo_Get);
		internal static ADL_Adapter_Active_GetDelegate ADL_Adapter_Active_Get = Nacti<ADL_Adapter_Active_GetDelegate>(NativeADL_Adapter_Active_Get);
		internal static ADL_Overdrive5_Temperature_GetDelegate ADL_Overdrive5_Temperature_Get = Nacti<ADL_Overdrive5_Temperature_GetDelegate>(NativeADL_Overdrive5_Temperature_Get);
		internal static ADL_Overdrive5_FanSpeedInfo_GetDelegate ADL_Overdrive5_FanSpeedInfo_Get = Nacti<ADL_Overdrive5_FanSpeedInfo_GetDelegate>(NativeADL_Overdrive5_FanSpeedInfo_Get);
		/// <summary>
		/// Get and Set share a delegate type but bind to different exports, so one may be null
		/// while the other is not.
		/// </summary>
		internal static ADL_Overdrive5_FanSpeedDelegate ADL_Overdrive5_FanSpeed_Get = Nacti<ADL_Overdrive5_FanSpeedDelegate>(NativeADL_Overdrive5_FanSpeed_Get);
		internal static ADL_Overdrive5_FanSpeedDelegate ADL_Overdrive5_FanSpeed_Set = Nacti<ADL_Overdrive5_FanSpeedDelegate>(NativeADL_Overdrive5_FanSpeed_Set);
		internal static ADL_Overdrive5_FanSpeedToDefault_SetDelegate ADL_Overdrive5_FanSpeedToDefault_Set = Nacti<ADL_Overdrive5_FanSpeedToDefault_SetDelegate>(NativeADL_Overdrive5_FanSpeedToDefault_Set);
		internal static ADL_Overdrive5_AdapterDelegate ADL_Overdrive5_CurrentActivity_Get = Nacti<ADL_Overdrive5_AdapterDelegate>(NativeADL_Overdrive5_CurrentActivity_Get);
		internal static ADL_Overdrive5_AdapterDelegate ADL_Overdrive5_ODParameters_Get = Nacti<ADL_Overdrive5_AdapterDelegate>(NativeADL_Overdrive5_ODParameters_Get);

		/// <summary>
		/// Binds the import behind the delegate now. A missing library or function gives null
		/// instead of an exception on the first call.
		/// </summary>
		private static T Nacti<T>(T funkce) where T : Delegate
		{
			// Marshal.Prelink performs the P/Invoke setup for the method behind the delegate. That
			// loads the DLL and resolves the entry point, and it throws when either is missing.
			try
			{
				Marshal.Prelink(funkce.Method);
				return funkce;
			}
			catch
			{
				// The catch takes any exception, so callers see null whatever the cause of the
				// binding failure.
				return null;
			}
		}

		/// <summary>
		/// The requested byte count goes straight to Marshal.AllocCoTaskMem, so memory handed out
		/// this way is released with Marshal.FreeCoTaskMem.
		/// </summary>
		private static IntPtr ADL_Main_Memory_Alloc_(int size)
		{
			return Marshal.AllocCoTaskMem(size);
		}

		/// <summary>
		/// EntryPoint gives the exported name explicitly, so the Native prefix on the C# name has
		/// no effect on which symbol binds.
		/// </summary>
		[DllImport(Atiadlxx_FileName, EntryPoint = "ADL_Main_Control_Create", CallingConvention = CallingConvention.Cdecl)]
		private static extern int NativeADL_Main_Control_Create(ADL_Main_Memory_AllocDelegate callback, int enumConnectedAdapters);

		[DllImport(Atiadlxx_FileName, EntryPoint = "ADL_Main_Control_Destroy", CallingConvention = CallingConvention.Cdecl)]
		private static extern int NativeADL_Main_Control_Destroy();

		[DllImport(Atiadlxx_FileName, EntryPoint = "ADL_Adapter_NumberOfAdapters_Get", CallingConvention = CallingConvention.Cdecl)]
		private static extern int NativeADL_Adapter_NumberOfAdapters_Get(ref int numAdapters);

		[DllImport(Atiadlxx_FileName, EntryPoint = "ADL_Adapter_AdapterInfo_Get", CallingConvention = CallingConvention.Cdecl)]
		private static extern int NativeADL_Adapter_AdapterInfo_Get(IntPtr info, int inputSize);

		[DllImport(Atiadlxx_FileName, EntryPoint = "ADL_Adapter_Active_Get", CallingConvention = CallingConvention.Cdecl)]
		private static extern int NativeADL_Adapter_Active_Get(int adapterIndex, ref int status);

		[DllImport(Atiadlxx_FileName, EntryPoint = "ADL_Overdrive5_Temperature_Get", CallingConvention = CallingConvention.Cdecl)]
		private static extern int NativeADL_Overdrive5_Temperature_Get(int adapterIndex, int thermalControllerIndex, IntPtr temperature);

		[DllImport(Atiadlxx_FileName, EntryPoint = "ADL_Overdrive5_FanSpeedInfo_Get", CallingConvention = CallingConvention.Cdecl)]
		private static extern int NativeADL_Overdrive5_FanSpeedInfo_Get(int adapterIndex, int thermalControllerIndex, IntPtr fanSpeedInfo);

		[DllImport(Atiadlxx_FileName, EntryPoint = "ADL_Overdrive5_FanSpeed_Get", CallingConvention = CallingConvention.Cdecl)]
		private static extern int NativeADL_Overdrive5_FanSpeed_Get(int adapterIndex, int thermalControllerIndex, IntPtr fanSpeedValue);

		[DllImport(Atiadlxx_FileName, EntryPoint = "ADL_Overdrive5_FanSpeed_Set", CallingConvention = CallingConvention.Cdecl)]
		private static extern int NativeADL_Overdrive5_FanSpeed_Set(int adapterIndex, int thermalControllerIndex, IntPtr fanSpeedValue);

		[DllImport(Atiadlxx_FileName, EntryPoint = "ADL_Overdrive5_FanSpeedToDefault_Set", CallingConvention = CallingConvention.Cdecl)]
		private static extern int NativeADL_Overdrive5_FanSpeedToDefault_Set(int adapterIndex, int thermalControllerIndex);

		/// <summary>
		/// Bound to a delegate type whose pointer parameter is named parameters; the pointer passed
		/// through is still the activity buffer.
		/// </summary>
		[DllImport(Atiadlxx_FileName, EntryPoint = "ADL_Overdrive5_CurrentActivity_Get", CallingConvention = CallingConvention.Cdecl)]
		private static extern int NativeADL_Overdrive5_CurrentActivity_Get(int adapterIndex, IntPtr activity);

		[DllImport(Atiadlxx_FileName, EntryPoint = "ADL_Overdrive5_ODParameters_Get", CallingConvention = CallingConvention.Cdecl)]
		private static extern int NativeADL_Overdrive5_ODParameters_Get(int adapterIndex, IntPtr parameters);
	}
}
