/*
 * Measures the display scaling factor by briefly showing an empty window and reading its device
 * transform. It falls back to 1.0 when no presentation source or composition target exists.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace TorteRia.Views.Windows
{
    /// <summary>
    /// Kind of hackish approach to getting DPI
    /// </summary>
    public partial class DpiHelperView : Window
    {
        public DpiHelperView()
        {
            InitializeComponent();
        }

        private double GetScalingFactorValue()
        {
            var presentationSource = PresentationSource.FromVisual(this);
            if (presentationSource == null)
            {
                return 1.0d;
            }

            if (presentationSource.CompositionTarget == null)
            {
                return 1.0d;
            }

            var transformToDevice = presentationSource.CompositionTarget.TransformToDevice;
            // M11 is device pixels per unit, so at 144 DPI it is 1.5 and the factor is about
            // 0.667.
            return 1.0d / transformToDevice.M11;
        }

        public static double GetScalingFactor()
        {
            var view = new DpiHelperView();
            // Showing the window gives it a presentation source; the window is closed right after
            // reading.
            view.Show();
            var result = view.GetScalingFactorValue();
            view.Close();
            return result;
        }
    }
}
