/*
 * Runs the page of eight miscellaneous checkboxes that mirror OTHER_CONFIG. setSettings copies
 * each flag onto its checkbox, and getSettings reads them back into a dictionary keyed by the
 * OTHER_CONFIG field names. The restore button hands the reset to the application's main window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace Galvalix
{
    public partial class other : Page
    {
        public other()
        {
            InitializeComponent();
        }

        private void restore_Click(object sender, RoutedEventArgs e)
        {
            // The cast throws if the application's main window is not a MainWindow.
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            mainWindow.set_default();
        }

        public Dictionary<string, bool> getSettings()
        {
            Dictionary<string, bool> settings = new Dictionary<string, bool>();
            // IsChecked is a nullable bool. Its text, "True" or "False", parses back to a plain
            // bool, while an unset box gives an empty string, which bool.Parse rejects with a
            // FormatException.
            settings["SOFTWARE_CURSOR"] = bool.Parse(this.software_cursor.IsChecked.ToString());
            settings["DECOMPRESSED_TEXTURE"] = bool.Parse(this.decompressed_texture.IsChecked.ToString());
            // The USE_DEFAULT_IME key is read from the ime_mode checkbox, and setSettings writes
            // it back to the same box.
            settings["USE_DEFAULT_IME"] = bool.Parse(this.ime_mode.IsChecked.ToString());
            settings["OBJECT_CULLING"] = bool.Parse(this.object_culling.IsChecked.ToString());
            settings["VIEW_CHAT"] = bool.Parse(this.view_chat.IsChecked.ToString());
            settings["ALWAYS_VIEW_NAME"] = bool.Parse(this.always_view_name.IsChecked.ToString());
            settings["SHOW_DAMAGE"] = bool.Parse(this.show_damage.IsChecked.ToString());
            settings["SHOW_SALESTEXT"] = bool.Parse(this.show_salestext.IsChecked.ToString());
            return settings;
        }

        public void setSettings(OTHER_CONFIG config)
        {
            // Plain bools assign directly to the nullable IsChecked, so every box ends up checked
            // or unchecked, never unset.
            this.software_cursor.IsChecked = config.SOFTWARE_CURSOR;
            this.decompressed_texture.IsChecked = config.DECOMPRESSED_TEXTURE;
            this.ime_mode.IsChecked = config.USE_DEFAULT_IME;
            this.object_culling.IsChecked = config.OBJECT_CULLING;
            this.view_chat.IsChecked = config.VIEW_CHAT;
            this.always_view_name.IsChecked = config.ALWAYS_VIEW_NAME;
            this.show_damage.IsChecked = config.SHOW_DAMAGE;
            this.show_salestext.IsChecked = config.SHOW_SALESTEXT;
        }
    }
}
