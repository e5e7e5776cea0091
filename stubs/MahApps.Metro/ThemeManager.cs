/*
 * Replacement for the MahApps.Metro theme manager: an accent and a theme are each a named
 * dictionary of brushes, and changing the application's style swaps the merged ones for others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro
{
    /// <summary>
    /// An accent colour: its name and the dictionary holding its brush.
    /// </summary>
    public class Accent
    {
        private const string RES_ACCENT_COLOR_BRUSH = "AccentColorBrush";

        public Accent(string name, Color color)
        {
            this.Name = name;
            this.Resources = new ResourceDictionary();
            this.Resources[RES_ACCENT_COLOR_BRUSH] = new SolidColorBrush(color);
        }

        public string Name { get; private set; }
        public ResourceDictionary Resources { get; private set; }
    }

    /// <summary>
    /// A light or dark theme: its name and the dictionary holding the window's brushes.
    /// </summary>
    public class AppTheme
    {
        internal const string RES_WINDOW_BACKGROUND_BRUSH = "WindowBackgroundBrush";
        internal const string RES_WINDOW_TEXT_BRUSH = "WindowTextBrush";

        public AppTheme(string name, Color background, Color text)
        {
            this.Name = name;
            this.Resources = new ResourceDictionary();
            this.Resources[RES_WINDOW_BACKGROUND_BRUSH] = new SolidColorBrush(background);
            this.Resources[RES_WINDOW_TEXT_BRUSH] = new SolidColorBrush(text);
        }

        public string Name { get; private set; }
        public ResourceDictionary Resources { get; private set; }
    }

    /// <summary>
    /// Knows the accents and themes and which of them an application uses.
    /// </summary>
    public static class ThemeManager
    {
        private static readonly List<AppTheme> s_appThemes = new List<AppTheme>
        {
            new AppTheme("Light", Colors.White, Colors.Black),
            new AppTheme("Dark", Color.FromRgb(0x25, 0x25, 0x25), Colors.White)
        };

        private static readonly List<Accent> s_accents = new List<Accent>
        {
            new Accent("Blue", Colors.DodgerBlue),
            new Accent("Green", Colors.ForestGreen),
            new Accent("Orange", Colors.Orange),
            new Accent("Red", Colors.Red)
        };

        public static IEnumerable<Accent> Accents
        {
            get { return s_accents; }
        }

        /// <summary>
        /// The accent of that name, in any case, or null.
        /// </summary>
        public static Accent GetAccent(string name)
        {
            return s_accents.FirstOrDefault(accent => string.Equals(accent.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The theme of that name, in any case, or null.
        /// </summary>
        public static AppTheme GetAppTheme(string name)
        {
            return s_appThemes.FirstOrDefault(theme => string.Equals(theme.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Swaps the accent and theme merged in the application's resources for the given ones.
        /// </summary>
        public static void ChangeAppStyle(Application application, Accent newAccent, AppTheme newTheme)
        {
            Tuple<AppTheme, Accent> oldStyle = DetectAppStyle(application);
            ICollection<ResourceDictionary> merged = application.Resources.MergedDictionaries;
            merged.Remove(oldStyle.Item1.Resources);
            merged.Remove(oldStyle.Item2.Resources);
            merged.Add(newAccent.Resources);
            merged.Add(newTheme.Resources);
        }

        /// <summary>
        /// The theme and accent merged in the application's resources; Dark and Blue before the
        /// first change.
        /// </summary>
        public static Tuple<AppTheme, Accent> DetectAppStyle(Application application)
        {
            ICollection<ResourceDictionary> merged = application.Resources.MergedDictionaries;
            AppTheme theme = s_appThemes.FirstOrDefault(t => merged.Contains(t.Resources)) ?? GetAppTheme("Dark");
            Accent accent = s_accents.FirstOrDefault(a => merged.Contains(a.Resources)) ?? s_accents[0];
            return Tuple.Create(theme, accent);
        }
    }
}
