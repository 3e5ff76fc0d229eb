/*
 * Implements INativeHubCaller by forwarding each method one-to-one to exports of
 * LicenseHubCore.dll through P/Invoke, so code written against the interface can be given another
 * implementation. Most functions return int codes. Text results are written into a caller-supplied
 * StringBuilder whose capacity is passed by reference, so the native call can change it. Error
 * text comes from a separate GetLastErrorText call rather than from the Win32 last-error value.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace LicenseManager
{
	public class LicenseHubCaller : INativeHubCaller
    {
		// ////////////////////
		// Native code import
		// ////////////////////
		private class NativeMethods
		{
			private NativeMethods()
			{
			}

			/// <summary>
			/// SetLastError = false means the runtime does not capture the Win32 last error after
			/// these calls, so Marshal.GetLastWin32Error reports nothing from them.
			/// </summary>
			[DllImport("LicenseHubCore.dll", SetLastError = false)]
			internal static extern int GetFeatureCount();

			/// <summary>
			/// Strings use the default ANSI marshaling. BestFitMapping = false stops characters
			/// without an ANSI equivalent from being silently replaced by look-alike characters.
			/// </summary>
			[DllImport("LicenseHubCore.dll", SetLastError = false, BestFitMapping = false)]
			internal static extern int GetFeatureName(UInt32 index, StringBuilder output, ref UInt32 capacity);

			[DllImport("LicenseHubCore.dll", SetLastError = false)]
			internal static extern int GetDongleCount();

			[DllImport("LicenseHubCore.dll", SetLastError = false)]
			internal static extern int GetDongleSerialNbr(UInt32 index, ref UInt32 serial);

			[DllImport("LicenseHubCore.dll", SetLastError = false, BestFitMapping = false)]
			internal static extern int GetDongleInternalKeyNbr(UInt32 index, StringBuilder output, ref UInt32 capacity);

			[DllImport("LicenseHubCore.dll", SetLastError = false, BestFitMapping = false)]
			internal static extern int GetDongleName(UInt32 index, StringBuilder output, ref UInt32 capacity);

			[DllImport("LicenseHubCore.dll", SetLastError = false)]
			internal static extern int RefreshDongleList();

			/// <summary>
			/// activationCode is marshaled in with the same ANSI and best-fit rules as the other
			/// string parameters.
			/// </summary>
			[DllImport("LicenseHubCore.dll", SetLastError = false, BestFitMapping = false)]
			internal static extern int ActivateDongle(UInt32 index, string activationCode);

			[DllImport("LicenseHubCore.dll", SetLastError = false)]
			internal static extern int IsDongleEmpty(UInt32 index);

			[DllImport("LicenseHubCore.dll", SetLastError = false, BestFitMapping = false)]
			internal static extern int IsFeatureAvailable(string feature);

			[DllImport("LicenseHubCore.dll", SetLastError = false, BestFitMapping = false)]
			internal static extern int IsFeatureAvailableOnDongle(UInt32 index, string feature);

			/// <summary>
			/// The result is marshaled as a single byte instead of the default four-byte Win32
			/// BOOL.
			/// </summary>
			[DllImport("LicenseHubCore.dll", SetLastError = false, BestFitMapping = false)]
			[return: MarshalAs(UnmanagedType.U1)]
			internal static extern bool GetLastErrorText(StringBuilder output, ref UInt32 capacity);
		}

		// ////////////////////
		// C# API
		// ////////////////////

		#region INativeHubCaller Members

		public int GetFeatureCount()
		{ return LicenseHubCaller.NativeMethods.GetFeatureCount(); }
		/// <summary>
		/// Because capacity travels by reference, the value the caller sees after the call is
		/// whatever the native side left there.
		/// </summary>
		public int GetFeatureName(uint index, StringBuilder output, ref uint capacity)
		{ return LicenseHubCaller.NativeMethods.GetFeatureName(index, output, ref capacity); }
		public int GetDongleCount()
		{ return LicenseHubCaller.NativeMethods.GetDongleCount(); }
		public int GetDongleSerialNbr(uint index, ref uint serial)
		{ return LicenseHubCaller.NativeMethods.GetDongleSerialNbr(index, ref serial); }
		public int GetDongleInternalKeyNbr(UInt32 index, StringBuilder output, ref UInt32 capacity)
		{ return LicenseHubCaller.NativeMethods.GetDongleInternalKeyNbr(index, output, ref capacity); }
		public int GetDongleName(UInt32 index, StringBuilder output, ref UInt32 capacity)
		{ return LicenseHubCaller.NativeMethods.GetDongleName(index, output, ref capacity); }
		public int RefreshDongleList()
		{ return LicenseHubCaller.NativeMethods.RefreshDongleList(); }
		public int ActivateDongle(UInt32 index, string activationCode)
		{ return LicenseHubCaller.NativeMethods.ActivateDongle(index, activationCode); }
		public int IsDongleEmpty(UInt32 index)
		{ return LicenseHubCaller.NativeMethods.IsDongleEmpty(index); }
		public int IsFeatureAvailable(string feature)
		{ return LicenseHubCaller.NativeMethods.IsFeatureAvailable(feature); }
		public int IsFeatureAvailableOnDongle(UInt32 index, string feature)
		{ return LicenseHubCaller.NativeMethods.IsFeatureAvailableOnDongle(index, feature); }
		/// <summary>
		/// The only member returning bool instead of an int code, so callers test it directly
		/// rather than comparing codes.
		/// </summary>
		public bool GetLastErrorText(StringBuilder output, ref UInt32 capacity)
		{ return LicenseHubCaller.NativeMethods.GetLastErrorText(output, ref capacity); }

		#endregion
	}
}
