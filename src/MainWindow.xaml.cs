using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using Icon = System.Drawing.Icon;


namespace Galvalix {
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window {
        private Graphic graphic_page;
        private sound sound_page;
        private other other_page;
        private List<Button> button_list = new List<Button>();

        private LAUNCHER_CONFIG actual_launcher_config;

        private ImageSource IconToImageSource(Icon icon) {
            return Imaging.CreateBitmapSourceFromHIcon(
            icon.Handle,
            new Int32Rect(0, 0, icon.Width, icon.Height),
            BitmapSizeOptions.FromEmptyOptions());
        }

        public MainWindow() {
            //Charge library in embedded
            AppDomain.CurrentDomain.AssemblyResolve += (object sender, ResolveEventArgs args) => {
                //Prende il nome della libreria da caricare
                String resourceName = new AssemblyName(args.Name).Name + ".dll";

                //cerca il nome della libreria tra le risorse del progetto 
                var resource = Array.Find(this.GetType().Assembly.GetManifestResourceNames(), element => element.EndsWith(resourceName));
              
                // Matching is by suffix, so the first resource whose name ends with the library
                // file name wins; null makes the runtime continue its normal failure path.
                if (resource != null) //Se trova la risorsa
                {
                    //Legge la libreria in bytes dalle risorse
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource)) {
                        // The buffer is sized from the stream length, so the resource stream must
                        // report its length; a single Read is relied on to fill it.
                        Byte[] assemblyData = new Byte[stream.Length];
                        stream.Read(assemblyData, 0, assemblyData.Length);
                        //Carica la libreria da bytes
                        return Assembly.Load(assemblyData);
                    }
                }

                //Non trova la libreria tra gli embedded return null 
                return null;
            };

            //mette l'icona al copnfigurator
            set_icon();
            InitializeComponent();
            version_box.Text = "V. " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            graphic_page = new Graphic();
            sound_page = new sound();
            other_page = new other();
            // Must run after the three pages exist, because it pushes the loaded values into them;
            // with no file or a bad file the pages keep their own defaults.
            readConfig();
            Main.Content = graphic_page;

            //Salva in una lista tutti i bottoni delle pagine
            foreach (Button button in buttons_panel.Children) {
                // The cast in the foreach throws if the panel ever holds a child that is not a
                // Button; this check only skips null entries.
                if (button != null)
                    button_list.Add(button);
            }
            // Marks the graphic tab as selected to match the page shown above; swapTab later
            // resets every listed button to LightGray first.
            show_graphic_page_button.Background = Brushes.White;
        }

        private void set_icon() {
            this.Icon = this.IconToImageSource(Galvalix.Properties.Resources.logoQuavora);
        }

        private void readConfig() {

            // The path is relative, so the file is looked up in the current working directory, not
            // necessarily beside the executable.
            if (File.Exists("Galvalix.json")) {
                using (StreamReader sr = new StreamReader("Galvalix.json")) {
                    String line = sr.ReadToEnd();

                    CONFIG config = null;

                    try {
                        //Deserializa il file 
                        config = Newtonsoft.Json.JsonConvert.DeserializeObject<CONFIG>(line);
                    } catch (Exception ex) {
                        // Only parse and mapping errors get the friendly message; any other
                        // exception shows its full text. Both paths return without touching the
                        // pages.
                        if (ex is Newtonsoft.Json.JsonReaderException || ex is Newtonsoft.Json.JsonSerializationException) {
                            MessageBox.Show("Il file \"Galvalix.json\" non ha un formato valido, saranno caricate le configurazioni di default", "File di configurazione non valido", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        } else {
                            MessageBox.Show(ex.ToString(), "File di configurazione non valido", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }

                        return;
                    }

                    // A file whose content is empty or the literal null deserializes to null and
                    // is treated like a missing file; a missing section leaves its page's defaults.
                    if (config != null) {
                        if (config.GRAPHIC != null) graphic_page.SetSettings(config.GRAPHIC);
                        if (config.SOUND != null) sound_page.setSettings(config.SOUND);
                        if (config.OTHER != null) other_page.setSettings(config.OTHER);


                        // The launcher section is not edited here; it is kept only so that
                        // write_config can write it back unchanged.
                        actual_launcher_config = config.LAUNCHER;
                    }
                }
            }
        }

        private void ShowGraphicPage(object sender, RoutedEventArgs e) {
            Main.Content = graphic_page;
            swapTab(sender as Button);
        }

        private void ShowSoundPage(object sender, RoutedEventArgs e) {
            Main.Content = sound_page;
            swapTab(sender as Button);
        }

        private void ShowOtherPage(object sender, RoutedEventArgs e) {
            Main.Content = other_page;
            swapTab(sender as Button);
        }

        private void swapTab(Button clicked) {

            foreach (Button button in button_list) {
                button.Background = Brushes.LightGray;
            }
            clicked.Background = Brushes.White;
        }


        //Questo metodo serve per riportare il configuratore alla finestra di default
        public void set_default() {
            //ricaricca le pagine grafiche per evitare le modifiche grafiche
            graphic_page = new Graphic();
            sound_page = new sound();
            other_page = new other();


            Main.Content = graphic_page;
            swapTab(show_graphic_page_button);
        }
        /*
         * Eventi pulsantiera 
         *
         */
        private void save_config_Click(object sender, RoutedEventArgs e) {
            // Any parse failure inside write_config throws before Close, so the window stays open;
            // the file is only written after every value has been parsed.
            write_config();
            Close();
        }

        private void discard_config_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        /// <summary>
        /// The JSON is built in memory and written to the file only after every value has been
        /// read and parsed, so an exception below leaves the existing file untouched.
        /// </summary>
        private void write_config() {
            //Crea il file e scrive le configurazioni
            using (StringWriter sw = new StringWriter()) {
                //Prende le configurazioni dalla finestra del configurator
                var temp_config_grafica = graphic_page.GetSettings();
                var temp_config_sound = sound_page.getSettings();
                var temp_config_other = other_page.getSettings();

                //Crea le strutture dati in base alla finestra del configurator
                GRAPHIC_CONFIG grafica = new GRAPHIC_CONFIG {
                    WIDTH = uint.Parse(temp_config_grafica["WIDTH"].Trim()),
                    HEIGHT = uint.Parse(temp_config_grafica["HEIGHT"].Trim()),
                    BPP = uint.Parse(temp_config_grafica["BPP"]),
                    FREQUENCY = uint.Parse(temp_config_grafica["FREQUENCY"]),
                    ANTIALIASING_LEVEL = uint.Parse(temp_config_grafica["ANTIALIASING_LEVEL"]),
                    ANISOTROPIC_LEVEL = uint.Parse(temp_config_grafica["ANISOTROPIC_LEVEL"]),
                    WINDOWED = bool.Parse(temp_config_grafica["WINDOWED"]),
                    SHADOW_LEVEL = uint.Parse(temp_config_grafica["SHADOW_LEVEL"]),
                    SOFTWARE_TILING = uint.Parse(temp_config_grafica["SOFTWARE_TILING"]),
                    VISIBILITY = uint.Parse(temp_config_grafica["VISIBILITY"]),
                    GAMMA = uint.Parse(temp_config_grafica["GAMMA"])
                };

                Console.WriteLine(temp_config_sound["VOICE_VOLUME"]);
                SOUND_CONFIG musica = new SOUND_CONFIG {
                    MUSIC_VOLUME = float.Parse(temp_config_sound["MUSIC_VOLUME"], System.Globalization.CultureInfo.InvariantCulture),
                    VOICE_VOLUME = uint.Parse(temp_config_sound["VOICE_VOLUME"])
                };

                OTHER_CONFIG altro = new OTHER_CONFIG {
                    SOFTWARE_CURSOR = temp_config_other["SOFTWARE_CURSOR"],
                    DECOMPRESSED_TEXTURE = temp_config_other["DECOMPRESSED_TEXTURE"],
                    USE_DEFAULT_IME = temp_config_other["USE_DEFAULT_IME"],
                    OBJECT_CULLING = temp_config_other["OBJECT_CULLING"],
                    VIEW_CHAT = temp_config_other["VIEW_CHAT"],
                    ALWAYS_VIEW_NAME = temp_config_other["ALWAYS_VIEW_NAME"],
                    SHOW_DAMAGE = temp_config_other["SHOW_DAMAGE"],
                    SHOW_SALESTEXT = temp_config_other["SHOW_SALESTEXT"]
                };

                var configurazione = new CONFIG {
                    GRAPHIC = grafica,
                    SOUND = musica,
                    OTHER = altro,
                    LAUNCHER = actual_launcher_config == null ? new LAUNCHER_CONFIG() : this.actual_launcher_config
                };

                // Indented formatting; WriteLine adds a trailing newline after the JSON.
                sw.WriteLine(Newtonsoft.Json.JsonConvert.SerializeObject(configurazione, Newtonsoft.Json.Formatting.Indented));
                File.WriteAllText("Galvalix.json", sw.ToString());
            }
        }
    }



    public struct POINTL {
        public FIXED x;
        public FIXED y;
    }
    public struct FIXED {
        public Int16 fract;
        public Int16 value;
    }

    // DISPLAY_DEVICEA, as user32's EnumDisplayDevices fills it.
    [StructLayout(LayoutKind.Sequential)]
    public struct DisplayDevice {
        public int cb;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceString;
        public int StateFlags;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceKey;
    }

    // DEVMODEA in its display form, as user32's EnumDisplaySettings fills it.
    [StructLayout(LayoutKind.Sequential)]
    public struct DEVMODE {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmDeviceName;
        public Int16 dmSpecVersion;
        public Int16 dmDriverVersion;
        public Int16 dmSize;
        public Int16 dmDriverExtra;
        public int dmFields;
        public POINTL dmPosition;
        public int dmDisplayOrientation;
        public int dmDisplayFixedOutput;
        public Int16 dmColor;
        public Int16 dmDuplex;
        public Int16 dmYResolution;
        public Int16 dmTTOption;
        public Int16 dmCollate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmFormName;
        public Int16 dmLogPixels;
        public int dmBitsPerPel;
        public int dmPelsWidth;
        public int dmPelsHeight;
        public int dmDisplayFlags;
        public int dmDisplayFrequency;
        public int dmICMMethod;
        public int dmICMIntent;
        public int dmMediaType;
        public int dmDitherType;
        public int dmReserved1;
        public int dmReserved2;
        public int dmPanningWidth;
        public int dmPanningHeight;
    }
}
