/*
 * Owns the tray icon, and ApplicationStartUp must run first. It takes the TaskbarIcon resource
 * from the application, applies the DpiHelperView scaling and passes the icon's context menu to
 * its view model. HideContextMenu and ApplicationExit use the icon it stored.
 */
using System;
using System.Windows;
using TorteRia.Models;
using TorteRia.Views.Windows;
using NorsaTec;
using Hardcodet.Wpf.TaskbarNotification;

namespace TorteRia.Controllers
{
	class TrayController
	{
		private readonly Logger _logger;

		private TaskbarIcon _taskbarIcon;

		public TrayController()
		{
			_logger = new Logger();
		}

		public void ApplicationStartUp()
		{
			_logger.InfoFormat("Application start up - Log created");

			InitTaskbarIcon();
		}

		private void InitTaskbarIcon()
		{
			_taskbarIcon = (TaskbarIcon)AppController.App.TryFindResource("TaskbarIcon");

			if(_taskbarIcon == null)
			{
				throw new ApplicationException("TaskbarIcon not found");
			}

			_taskbarIcon.ScalingFactor = DpiHelperView.GetScalingFactor();

			// The icon's DataContext must be a TaskbarIconViewModel, or this cast throws.
			var model = (TaskbarIconViewModel)_taskbarIcon.DataContext;
			model.Init(_taskbarIcon.ContextMenu);
		}

		public void HideContextMenu()
		{
			Dispatch(() =>
			{
				_taskbarIcon.TrayPopupResolved.IsOpen = false;
				_taskbarIcon.TrayPopupResolved.Focus();
			});
		}

		/// <summary>
		/// Runs the action inline on the UI thread; otherwise Invoke blocks the caller until it has
		/// run there.
		/// </summary>
		public static void Dispatch(Action action)
		{
			var dispatcher = Application.Current.Dispatcher;
			if (dispatcher.CheckAccess())
			{
				action();
				return;
			}
			dispatcher.Invoke(action);
		}

		public void ApplicationExit()
		{
			_taskbarIcon.Dispose();
		}
	}
}
