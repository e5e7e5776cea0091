/*
 * Replacement for the MahApps.Metro window: a Window whose border shows the glow brush while it is
 * active and the non-active one while it is not, and whose background and text take the current
 * theme's brushes, so that a theme change shows at once; before any change, Dark with Blue.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// When window commands may overlay the window's content.
    /// </summary>
    public enum WindowCommandsOverlayBehavior
    {
        Never
    }

    /// <summary>
    /// A window that follows the theme set through ThemeManager.
    /// </summary>
    public class MetroWindow : Window
    {
        private Brush m_glowBrush;
        private Brush m_nonActiveGlowBrush;

        /// <summary>
        /// ctor
        /// </summary>
        public MetroWindow()
        {
            // Until the program chooses a style, the window shows the one that DetectAppStyle reports.
            Tuple<AppTheme, Accent> style = ThemeManager.DetectAppStyle(Application.Current);
            ThemeManager.ChangeAppStyle(Application.Current, style.Item2, style.Item1);
            this.BorderThickness = new Thickness(1);
            this.SetResourceReference(BackgroundProperty, AppTheme.RES_WINDOW_BACKGROUND_BRUSH);
            this.SetResourceReference(ForegroundProperty, AppTheme.RES_WINDOW_TEXT_BRUSH);
        }

        /// <summary>
        /// The border's brush while the window is active.
        /// </summary>
        public Brush GlowBrush
        {
            get { return m_glowBrush; }
            set
            {
                m_glowBrush = value;
                this.ShowGlowBrush();
            }
        }

        /// <summary>
        /// The border's brush while the window is not active.
        /// </summary>
        public Brush NonActiveGlowBrush
        {
            get { return m_nonActiveGlowBrush; }
            set
            {
                m_nonActiveGlowBrush = value;
                this.ShowGlowBrush();
            }
        }

        public WindowCommandsOverlayBehavior RightWindowCommandsOverlayBehavior { get; set; }
        public WindowCommandsOverlayBehavior WindowButtonCommandsOverlayBehavior { get; set; }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            this.ShowGlowBrush();
        }

        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);
            this.ShowGlowBrush();
        }

        private void ShowGlowBrush()
        {
            this.BorderBrush = this.IsActive ? m_glowBrush : m_nonActiveGlowBrush;
        }
    }
}
