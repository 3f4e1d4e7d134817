/*
 * Runs the graphics options page. At construction it asks Windows for every display device and
 * each of its display modes, keeps the distinct resolutions and refresh rates, and lists them
 * highest first. SetSettings selects the combo box entries that match a GRAPHIC_CONFIG and falls
 * back to a fixed entry when none matches. GetSettings reads the selection back as strings keyed
 * by the GRAPHIC_CONFIG field names. The "W x H" and "N Hz" texts built in LoadScreenInfo are what
 * SetSettings searches for and what GetSettings splits, so those formats must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;



namespace Galvalix
{
    public partial class Graphic : Page
    {
        [DllImport("user32.dll")]
        private static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DisplayDevice lpDisplayDevice, uint dwFlags);
        [DllImport("user32.dll")]
        public static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        public Graphic()
        {
            InitializeComponent();
            // The lists are filled here, before any SetSettings call can search them by text.
            LoadScreenInfo();
        }

        public void LoadScreenInfo()
        {
            List<Size> resolutions = new List<Size>();
            List<int> frequencies = new List<int>();
            uint deviceIndex = 0;

            // Device indices are tried in order from 0 until EnumDisplayDevices returns false;
            // passing null as the device name enumerates the adapters themselves.
            while (true)
            {
                var device = new DisplayDevice();
                // Win32 requires cb to hold the structure size before the call, or the call fails.
                device.cb = Marshal.SizeOf(typeof(DisplayDevice));

                if (!EnumDisplayDevices(null, deviceIndex, ref device, 0))
                    break;

                DEVMODE deviceMode = default(DEVMODE);
                // The same DEVMODE is refilled for each mode index, and the inner loop ends at the
                // first index for which EnumDisplaySettings returns false.
                for (int displayModeIndex = 0; EnumDisplaySettings(device.DeviceName, displayModeIndex, ref deviceMode); displayModeIndex++)
                {
                    Size resolution = new Size(deviceMode.dmPelsWidth, deviceMode.dmPelsHeight);
                    // Modes below 800x600 are dropped. Size equality removes the repeats that come
                    // from the same resolution appearing at other bit depths, other rates or on
                    // other devices.
                    if ((resolution.Width >= 800 && resolution.Height >= 600) && !resolutions.Contains(resolution))
                        resolutions.Add(resolution);
                    
                    // Rates are collected from every mode, unfiltered by resolution, so the list
                    // is the union of rates seen on all devices.
                    if (!frequencies.Contains(deviceMode.dmDisplayFrequency))
                        frequencies.Add(deviceMode.dmDisplayFrequency);
                }

                deviceIndex++;
            }
            // Descending order, e.g. 60, 144, 75 becomes 144, 75, 60, so index 0 selects the
            // highest rate.
            frequencies.Sort((x, y) => x < y ? 1 : x > y ? -1 : 0);
            foreach (int i in frequencies)
            {
                this.frequencies_combobox.Items.Add(i.ToString() + " Hz");
            }
            this.frequencies_combobox.SelectedIndex = 0;
            resolutions.Sort((x,y) => (x.Width > y.Width) ? -1 : 1);
            // Orders by width, then height, both descending, e.g. 1280x1024, 1920x1080, 1920x1200
            // becomes 1920x1200, 1920x1080, 1280x1024; index 0 is the largest mode.
            resolutions.Sort((x, y) => (x.Width != y.Width) ? ((x.Width > y.Width) ? -1 : 1) : ((x.Height > y.Height) ? -1 : 1));

            foreach (var i in resolutions)
            {
                // This exact "W x H" text is looked up in SetSettings and split on 'x' in
                // GetSettings.
                this.resolutions_comboBox.Items.Add(i.Width.ToString() + " x " + i.Height.ToString());
            }
            this.resolutions_comboBox.SelectedIndex = 0;
        }

        public Dictionary<string, string> GetSettings()
        {
            // The items are plain strings, so the selected value is the text itself: "1920 x 1080"
            // splits into "1920 " and " 1080", which are trimmed below.
            string[] str_res = this.resolutions_comboBox.SelectedValue.ToString().Split('x');
            Dictionary<string, string> settings = new Dictionary<string, string>();
            settings["WIDTH"] = str_res[0].Trim();
            settings["HEIGHT"] = str_res[1].Trim();
            // These combo boxes hold ComboBoxItem entries whose Tag carries the stored value; the
            // displayed text is never read.
            settings["BPP"] = ((ComboBoxItem)this.BPP_combobox.SelectedItem).Tag.ToString();
            // Drops the unit, e.g. "144 Hz" gives "144".
            settings["FREQUENCY"] = this.frequencies_combobox.SelectedItem.ToString().Split(' ')[0];
            settings["ANTIALIASING_LEVEL"] = ((ComboBoxItem)this.antialiasing_combobox.SelectedItem).Tag.ToString();
            settings["ANISOTROPIC_LEVEL"] = ((ComboBoxItem)this.anisotropic_combobox.SelectedItem).Tag.ToString();
            // IsChecked is a nullable bool, so this yields "True" or "False", or an empty string
            // when unset.
            settings["WINDOWED"] = this.windowed_checkbox.IsChecked.ToString();
            settings["SHADOW_LEVEL"] = ((ComboBoxItem)this.shadow_combobox.SelectedItem).Tag.ToString();
            settings["SOFTWARE_TILING"] = ((ComboBoxItem)this.tiling_combobox.SelectedItem).Tag.ToString();
            settings["VISIBILITY"] = ((ComboBoxItem)this.fog_combobox.SelectedItem).Tag.ToString();
            // No control supplies gamma; the page always reports this fixed value.
            settings["GAMMA"] = "3";
            return settings;
        }

        public void SetSettings(GRAPHIC_CONFIG config)
        {
            Size settings_resolution = new Size(config.WIDTH, config.HEIGHT);
            // Rebuilds the "W x H" text that LoadScreenInfo wrote; a resolution this machine does
            // not list selects the first, largest entry.
            int resolutions_combobox_id = this.resolutions_comboBox.Items.IndexOf(settings_resolution.Width + " x " + settings_resolution.Height);
            this.resolutions_comboBox.SelectedIndex = resolutions_combobox_id == -1 ? 0 : resolutions_combobox_id;

            // Finds the item whose Tag text equals the stored number. With no match,
            // FirstOrDefault gives null, IndexOf gives -1 and the first item is chosen.
            var bpp_items = from ComboBoxItem e in this.BPP_combobox.Items where e.Tag.ToString() == config.BPP.ToString() select e;
            int bpp_combobox_id = this.BPP_combobox.Items.IndexOf(bpp_items.FirstOrDefault());
            this.BPP_combobox.SelectedIndex = bpp_combobox_id == -1 ? 0 : bpp_combobox_id;

            // A stored rate the monitor lacks, e.g. 165 when only "144 Hz" and "60 Hz" exist,
            // falls back to index 0, the highest rate.
            int frequencies_combobox_id = this.frequencies_combobox.Items.IndexOf(config.FREQUENCY + " Hz");
            this.frequencies_combobox.SelectedIndex = frequencies_combobox_id == -1 ? 0 : frequencies_combobox_id;

            var antialiasing_items = from ComboBoxItem e in this.antialiasing_combobox.Items where e.Tag.ToString() == config.ANTIALIASING_LEVEL.ToString() select e;
            int antialiasing_combobox_id = this.antialiasing_combobox.Items.IndexOf(antialiasing_items.FirstOrDefault());
            // Unlike the earlier fields, an unmatched value here selects the item tagged "0"
            // rather than index 0. The next fields do the same with "2", "2", "0" and "3". If that
            // tag is also absent, the index is -1 and nothing is selected.
            this.antialiasing_combobox.SelectedIndex = antialiasing_combobox_id == -1 ? this.antialiasing_combobox.Items.IndexOf((from ComboBoxItem e in this.antialiasing_combobox.Items where e.Tag.ToString() == "0" select e).FirstOrDefault()) : antialiasing_combobox_id;

            var anisotropic_items = from ComboBoxItem e in this.anisotropic_combobox.Items where e.Tag.ToString() == config.ANISOTROPIC_LEVEL.ToString() select e;
            int anisotropic_combobox_id = this.anisotropic_combobox.Items.IndexOf(anisotropic_items.FirstOrDefault());
            this.anisotropic_combobox.SelectedIndex = anisotropic_combobox_id == -1 ? this.anisotropic_combobox.Items.IndexOf((from ComboBoxItem e in this.anisotropic_combobox.Items where e.Tag.ToString() == "2" select e).FirstOrDefault()) : anisotropic_combobox_id;

            this.windowed_checkbox.IsChecked = config.WINDOWED;

            var shadow_items = from ComboBoxItem e in this.shadow_combobox.Items where e.Tag.ToString() == config.SHADOW_LEVEL.ToString() select e;
            int shadow_combobox_id = this.shadow_combobox.Items.IndexOf(shadow_items.FirstOrDefault());
            this.shadow_combobox.SelectedIndex = shadow_combobox_id == -1 ? this.shadow_combobox.Items.IndexOf((from ComboBoxItem e in this.shadow_combobox.Items where e.Tag.ToString() == "2" select e).FirstOrDefault()) : shadow_combobox_id;

            var tiling_items = from ComboBoxItem e in this.tiling_combobox.Items where e.Tag.ToString() == config.SOFTWARE_TILING.ToString() select e;
            int tiling_combobox_id = this.tiling_combobox.Items.IndexOf(tiling_items.FirstOrDefault());
            this.tiling_combobox.SelectedIndex = tiling_combobox_id == -1 ? this.tiling_combobox.Items.IndexOf((from ComboBoxItem e in this.tiling_combobox.Items where e.Tag.ToString() == "0" select e).FirstOrDefault()) : tiling_combobox_id;

            var fog_items = from ComboBoxItem e in this.fog_combobox.Items where e.Tag.ToString() == config.VISIBILITY.ToString() select e;
            int fog_combobox_id = this.fog_combobox.Items.IndexOf(fog_items.FirstOrDefault());
            this.fog_combobox.SelectedIndex = fog_combobox_id == -1 ? this.fog_combobox.Items.IndexOf((from ComboBoxItem e in this.fog_combobox.Items where e.Tag.ToString() == "3" select e).FirstOrDefault()) : fog_combobox_id;
        }
    }
}
