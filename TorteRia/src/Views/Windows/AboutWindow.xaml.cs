/*
 * Code-behind for the About window, kept as one instance that is shown and hidden repeatedly. The
 * constructor sets a new AboutWindowViewModel as the DataContext, which starts the version lookup.
 * Loading brings the window to the foreground, closing only hides it, and pressing the left button
 * anywhere drags it.
 */
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using TorteRia.ViewModels;
using NorsaTec;
using DalroBex;

namespace TorteRia.Views.Windows
{
	/// <summary>
	/// Interaction logic for AboutWindow.xaml
	/// </summary>
	public partial class AboutWindow
	{
		private readonly Logger _logger;
		public AboutWindow()
		{
			InitializeComponent();
			ViewModel = new AboutWindowViewModel();
			_logger = new Logger();

			var bkgWorker = new BackgroundWorker();
			bkgWorker.DoWork += GetVersionThread_DoWork;
			bkgWorker.RunWorkerAsync();
		}

		private AboutWindowViewModel ViewModel
		{
			// The cast fails if DataContext is set to any other type.
			get { return (AboutWindowViewModel)DataContext; }
			set { DataContext = value; }
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// The window handle exists once Loaded fires, so it can be passed to the native
			// foreground call.
			var windowPtr = new WindowInteropHelper(this).Handle;
			InteropUtils.SetForegroundWindow(windowPtr);
		}

		public void GetVersionThread_DoWork(object sender, DoWorkEventArgs e)
		{
			Thread.CurrentThread.Name = "GetVersionThread";
		}

		#region EventHandlers

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// Hide instead of closing
			e.Cancel = true;
			Hide();
		}

		private void ButtonClose_Click(object sender, RoutedEventArgs e)
		{
			Hide();
		}

		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			OnMouseLeftButtonDown(e);
			// DragMove needs the left button held down, which is true inside this handler.
			DragMove();
		}

		#endregion
	}
}
