/*
 * Checks that a CONFIG survives a round trip through Newtonsoft.Json with every section intact,
 * and shows how malformed, out-of-range, empty and null text behave when read. Bad input either
 * throws or returns null.
 */
using Newtonsoft.Json;
using Xunit;

namespace Galvalix.Tests
{
    /// <summary>
    /// Galvalix.json as MainWindow writes it (write_config) and reads it back (readConfig).
    /// </summary>
    public class ConfigFileTests
    {
        [Fact]
        public void SavedConfigReadsBackEverySection()
        {
            var saved = new CONFIG {
                GRAPHIC = new GRAPHIC_CONFIG { WIDTH = 1920, HEIGHT = 1080, BPP = 16, FREQUENCY = 144, ANTIALIASING_LEVEL = 4, ANISOTROPIC_LEVEL = 8, WINDOWED = true, SHADOW_LEVEL = 1, SOFTWARE_TILING = 1, VISIBILITY = 2, GAMMA = 3 },
                SOUND = new SOUND_CONFIG { MUSIC_VOLUME = 0.5f, VOICE_VOLUME = 4 },
                OTHER = new OTHER_CONFIG { SOFTWARE_CURSOR = true, DECOMPRESSED_TEXTURE = false, USE_DEFAULT_IME = true, OBJECT_CULLING = false, VIEW_CHAT = true, ALWAYS_VIEW_NAME = false, SHOW_DAMAGE = true, SHOW_SALESTEXT = true },
                LAUNCHER = new LAUNCHER_CONFIG { IS_SAVE_ID = 1, SAVE_ID = "player" }
            };

            // The trailing newline is extra whitespace that reading must accept.
            string file = JsonConvert.SerializeObject(saved, Formatting.Indented) + "\n";
            CONFIG read = JsonConvert.DeserializeObject<CONFIG>(file);

            // Comparing the re-serialized JSON checks every GRAPHIC field at once, without the
            // config types needing their own Equals.
            Assert.Equal(JsonConvert.SerializeObject(saved.GRAPHIC), JsonConvert.SerializeObject(read.GRAPHIC));
            // 0.5 is exactly representable as a float, so an exact comparison holds.
            Assert.Equal(0.5f, read.SOUND.MUSIC_VOLUME);
            Assert.Equal(4u, read.SOUND.VOICE_VOLUME);
            Assert.Equal(JsonConvert.SerializeObject(saved.OTHER), JsonConvert.SerializeObject(read.OTHER));
            Assert.Equal(1, read.LAUNCHER.IS_SAVE_ID);
            Assert.Equal("player", read.LAUNCHER.SAVE_ID);
        }

        [Fact]
        public void BadFilesTakeTheBranchesThatReadConfigHandles()
        {
            Assert.Throws<JsonReaderException>(() => JsonConvert.DeserializeObject<CONFIG>("not json"));
            // Well-formed JSON whose -1 cannot be converted to WIDTH's type throws a serialization
            // error, not a reader error.
            Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<CONFIG>("{\"GRAPHIC\":{\"WIDTH\":-1}}"));
            // Empty text and a literal null return null instead of throwing, so readers must check
            // for null.
            Assert.Null(JsonConvert.DeserializeObject<CONFIG>(""));
            Assert.Null(JsonConvert.DeserializeObject<CONFIG>("null"));
        }
    }
}
