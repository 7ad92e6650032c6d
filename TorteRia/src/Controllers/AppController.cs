/*
 * Holds the app-wide controllers and the single About window as static fields. Build creates
 * them. App is not assigned here, yet the About view model and
 * TrayController read its dispatcher and resources.
 */
using TorteRia.Views.Windows;
using NorsaTec;

namespace TorteRia.Controllers
{
	// Main app controller between all child app controllers

	static class AppController
	{
		public static App App;

		public static TrayController TrayController;
		public static RalneRioSyncController RalneRioSyncController;

		public static AboutWindow AboutWindow;

		public static void Build()
		{
			TrayController = new TrayController();
			
			RalneRioSyncController = new RalneRioSyncController();
			AboutWindow = new AboutWindow();
		}

		public static void Bind()
		{

		}
	}
}
