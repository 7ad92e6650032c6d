/*
 * The DataContext of the tray icon declared in App.xaml. Init hands it the icon's context menu,
 * whose items bind to its commands: About shows the single About window, Exit shuts the
 * application down.
 */
using System.Windows;
using System.Windows.Controls;
using TorteRia.Controllers;
using TorteRia.Core;

namespace TorteRia.Models
{
	public class TaskbarIconViewModel
	{
		public DelegateCommand AboutCommand { get; } = new DelegateCommand();
		public DelegateCommand ExitCommand { get; } = new DelegateCommand();

		public void Init(ContextMenu contextMenu)
		{
			AboutCommand.CommandAction = ShowAboutWindow;
			ExitCommand.CommandAction = () => Application.Current.Shutdown();
			contextMenu.DataContext = this;
		}

		private void ShowAboutWindow()
		{
			AppController.TrayController.HideContextMenu();
			AppController.AboutWindow.Show();
		}
	}
}
