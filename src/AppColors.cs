using System.Drawing;

namespace DLNA_Server {
    /// <summary>
    /// Shared palette so every status colour in the app comes from one place and stays consistent.
    /// </summary>
    static class AppColors {
        ///Makes easier to change colors app wide and keep them consistent

        public static Color Red = Color.FromArgb(253, 60, 11);
        public static Color Yellow = Color.FromArgb(249, 167, 15);
        public static Color Green = Color.FromArgb(63, 208, 47);
    }
}
