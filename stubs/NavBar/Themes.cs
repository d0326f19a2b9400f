// Stand-in for the in-house NavBar control library (namespace NavBar.NavBar.Themes): the colours of the bar.
using System.Drawing;

namespace NavBar.NavBar.Themes
{
    public enum Theme
    {
        Silver
    }

    public class NavBarTheme
    {
        public Color BackColor;
        public Color ItemBackColor;
        public Color SelectedBackColor;
        public Color BorderColor;
        public Color TextColor;
        public Color DisabledTextColor;
    }

    public class ThemeSelector
    {
        public ThemeSelector(Theme theme)
        {
            CurrentTheme = new NavBarTheme
            {
                BackColor = Color.FromArgb(206, 209, 223),
                ItemBackColor = Color.FromArgb(226, 228, 236),
                SelectedBackColor = Color.FromArgb(250, 250, 252),
                BorderColor = Color.FromArgb(160, 164, 180),
                TextColor = Color.FromArgb(30, 30, 40),
                DisabledTextColor = Color.FromArgb(140, 140, 150),
            };
        }

        public NavBarTheme CurrentTheme { get; private set; }
    }
}
