using System;
using System.Text;

namespace LicenseManager
{
	/// <summary>
	/// Calls into the native key runtime. Integer results are -1 on failure, and the text of the
	/// failure is read with GetLastErrorText. String functions fill output up to capacity.
	/// </summary>
	public interface INativeHubCaller
	{
		int GetFeatureCount();
		int GetFeatureName(uint index, StringBuilder output, ref uint capacity);
		int GetDongleCount();
		int GetDongleSerialNbr(uint index, ref uint serial);
		int GetDongleInternalKeyNbr(UInt32 index, StringBuilder output, ref UInt32 capacity);
		int GetDongleName(UInt32 index, StringBuilder output, ref UInt32 capacity);
		int RefreshDongleList();
		int ActivateDongle(UInt32 index, string activationCode);
		int IsDongleEmpty(UInt32 index);
		int IsFeatureAvailable(string feature);
		int IsFeatureAvailableOnDongle(UInt32 index, string feature);
		bool GetLastErrorText(StringBuilder output, ref UInt32 capacity);
	}
}
