/*
 * Finds the folders the two installed programs were installed in, from the values their installers
 * write under HKLM\Software\JalteTor\InstallSpots (read through the 64-bit view, as the device
 * detection service does): JalteTorDesktopApp for JalteTor.exe, JalteTorStudio for ConvertJalteTor.exe.
 */
using Microsoft.Win32;

namespace TorteRia.Helpers
{
	public static class RegistryLocatorHelper
	{
		private const string InstallSpotsSubKeyPath = @"Software\JalteTor\InstallSpots";
		private const string GdaValueName = "JalteTorDesktopApp";
		private const string StudioValueName = "JalteTorStudio";

		public static string GetGdaFolder()
		{
			return GetInstallFolder(GdaValueName);
		}

		public static string GetStudioFolder()
		{
			return GetInstallFolder(StudioValueName);
		}

		/// <summary>
		/// Null when the key or the value is missing.
		/// </summary>
		private static string GetInstallFolder(string valueName)
		{
			using (var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
			using (var key = localMachine.OpenSubKey(InstallSpotsSubKeyPath))
			{
				return key == null ? null : key.GetValue(valueName) as string;
			}
		}
	}
}
