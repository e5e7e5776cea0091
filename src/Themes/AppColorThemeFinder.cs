/*
 * Finds the brushes that the window's colour theme gives its parts: the glow along the window's
 * border follows the current accent colour while the window is active.
 */
using System.Windows;
using System.Windows.Media;
using Gigabyte.SkinColor;

namespace QCharge.Themes
{
    /// <summary>
    /// Looks up the theme's brushes for a window.
    /// </summary>
    public static class AppColorThemeFinder
    {
        const string RES_ACCENT_COLOR_BRUSH = "AccentColorBrush";

        /// <summary>
        /// The glow brush of a window of the given product type: for Default, the only type, the
        /// current accent brush as found from element, or null before an accent is applied; for
        /// an inactive window the system's inactive border brush.
        /// </summary>
        public static Brush FindWindowGlowBrush(FrameworkElement element, MotherboardProductTypes productType, bool isActive)
        {
            if (!isActive)
            {
                return SystemColors.InactiveBorderBrush;
            }
            return element.TryFindResource(RES_ACCENT_COLOR_BRUSH) as Brush;
        }
    }
}
