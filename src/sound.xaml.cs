/*
 * Runs the sound page, which has a mute checkbox and two volume sliders. setSettings loads both
 * volumes and ticks mute when both are zero, and the Checked and Unchecked handlers disable or
 * re-enable the sliders. getSettings returns the volumes as strings, reporting zeros while muted
 * whatever the sliders show.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Galvalix
{
    public partial class sound : Page
    {
        public sound()
        {
            InitializeComponent();
        }

        public Dictionary<string, string> getSettings()
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            // Muting overrides the slider positions without moving them, so unmuting later
            // restores the earlier levels on screen.
            if(bool.Parse(this.sound_mute.IsChecked.ToString()))
            {
                settings["MUSIC_VOLUME"] = "0.0";
                settings["VOICE_VOLUME"] = "0";
            }
            else
            {
                // Music uses the invariant culture, so 0.5 is always written "0.5" whatever the
                // locale's decimal mark; the voice value uses the current culture.
                settings["MUSIC_VOLUME"] = this.music_volume.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                settings["VOICE_VOLUME"] = this.effects_volume.Value.ToString();
            }
            return settings;
        }

        private void sound_mute_Checked(object sender, RoutedEventArgs e)
        {
            this.music_volume.IsEnabled = false;
            this.effects_volume.IsEnabled = false;
        }

        private void sound_mute_Unchecked(object sender, RoutedEventArgs e)
        {
            this.music_volume.IsEnabled = true;
            this.effects_volume.IsEnabled = true;
        }

        public void setSettings(SOUND_CONFIG config)
        {
            this.music_volume.Value = config.MUSIC_VOLUME;
            this.effects_volume.Value = config.VOICE_VOLUME;
            // Mute is inferred from the stored values: only when both are zero, e.g. 0.0 and 0,
            // does the box come up checked.
            this.sound_mute.IsChecked = config.MUSIC_VOLUME == 0 && config.VOICE_VOLUME == 0;
        }
    }
}
