// Stand-in for the Hardcodet.NotifyIcon.Wpf package (not served here): the notification-area icon
// that TorteRia declares in App.xaml, with the members TorteRia uses. It shows the icon through
// Windows Forms' NotifyIcon and opens the icon's ContextMenu at the mouse on a right click.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;
using Forms = System.Windows.Forms;

namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        private readonly Forms.NotifyIcon _notifyIcon = new Forms.NotifyIcon();

        public TaskbarIcon()
        {
            // The program's own icon stands for it in the notification area.
            _notifyIcon.Icon = Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().Location);
            _notifyIcon.MouseUp += NotifyIcon_MouseUp;
            _notifyIcon.Visible = true;
        }

        /// <summary>
        /// WPF units per device pixel: the mouse position, which Windows gives in device pixels, is
        /// multiplied by it to place the menu.
        /// </summary>
        public double ScalingFactor { get; set; } = 1.0;

        /// <summary>The popup that holds the context menu; null until the menu first opened.</summary>
        public Popup TrayPopupResolved
        {
            get { return ContextMenu == null ? null : ContextMenu.Parent as Popup; }
        }

        private void NotifyIcon_MouseUp(object sender, Forms.MouseEventArgs e)
        {
            if (e.Button != Forms.MouseButtons.Right || ContextMenu == null) return;
            System.Drawing.Point mouse = Forms.Control.MousePosition;
            ContextMenu.Placement = PlacementMode.AbsolutePoint;
            ContextMenu.HorizontalOffset = mouse.X * ScalingFactor;
            ContextMenu.VerticalOffset = mouse.Y * ScalingFactor;
            ContextMenu.IsOpen = true;
        }

        public void Dispose()
        {
            _notifyIcon.Visible = false;
            _notifyIcon.Dispose();
        }
    }
}
