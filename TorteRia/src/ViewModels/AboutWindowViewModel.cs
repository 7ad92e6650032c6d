/*
 * Backs the About window's two version labels. The constructor shows N/A, then a background task
 * reads the product version of two executables in folders found through RegistryLocatorHelper and
 * hands both to the application's dispatcher, where the setters raise PropertyChanged for the
 * bindings. If either lookup throws, the task ends before SetValue and both labels keep N/A.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using TorteRia.Controllers;
using TorteRia.Helpers;

namespace TorteRia.ViewModels
{
	public class AboutWindowViewModel : INotifyPropertyChanged
	{
		#region Accessors

		public string GDAVersion
		{
			get { return _gdaVersion; }
			set
			{
				// Equal values return early, so no change notice is raised.
				if (_gdaVersion == value) return;
				_gdaVersion = value;
				OnPropertyChanged();
			}
		}

		public string StudioVersion
		{
			get { return _studioVersion; }
			set
			{
				if (_studioVersion == value) return;
				_studioVersion = value;
				OnPropertyChanged();
			}
		}

		#endregion

		#region Constructors

		public AboutWindowViewModel()
		{
			GDAVersion = "N/A";
			StudioVersion = "N/A";

			GetVersions();
		}
		
		#endregion

		#region Methods

		private void GetVersions()
		{
			Task.Factory.StartNew(() =>
			{
				var gda = GetGDAVersion();
				var studio = GetStudioVersion();

				SetValue(gda, studio);
			});
		}

		string GetGDAVersion()
		{
			var folder = RegistryLocatorHelper.GetGdaFolder();
			return GetProductVersion(folder, "JalteTor.exe");
		}

		string GetStudioVersion()
		{
			var folder = RegistryLocatorHelper.GetStudioFolder();
			return GetProductVersion(folder, "ConvertJalteTor.exe");
		}
		
		string GetProductVersion(string folder, string filename)
		{
			var versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(folder, filename));
			// Uses the four numeric product-version parts, so parts 2, 1, 0, 5 give 2.1.0.5.
			return new Version(versionInfo.ProductMajorPart, versionInfo.ProductMinorPart, versionInfo.ProductBuildPart, versionInfo.ProductPrivatePart).ToString();
		}

		void SetValue(string gdaVersion, string studioVersion)
		{
			// Off the UI thread, Invoke blocks until the dispatcher has assigned both values.
			if (AppController.App.Dispatcher.CheckAccess())
			{
				GDAVersion = gdaVersion;
				StudioVersion = studioVersion;
				return;
			}

			AppController.App.Dispatcher.Invoke(() =>
			{
				GDAVersion = gdaVersion;
				StudioVersion = studioVersion;
			});
		}
		
		#endregion

		#region INotifyPropertyChanged

		// http://stackoverflow.com/questions/1315621/implementing-inotifypropertychanged-does-a-better-way-exist
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// The local copy keeps a handler removed after the null check from being called on
			// null.
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		#region Variables

		private string _gdaVersion;
		private string _studioVersion;
		#endregion
	}
}
