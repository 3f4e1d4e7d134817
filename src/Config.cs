/*
 * Plain data holders for the settings, grouped under one CONFIG root with graphics, sound,
 * miscellaneous-toggle and launcher sections. The Graphic, other and sound pages fill their
 * controls from the GRAPHIC, OTHER and SOUND sections and hand values back as dictionaries keyed
 * by these same field names. Fields start at their type defaults, except in LAUNCHER_CONFIG.
 */
using System;


namespace Galvalix
{
    public class GRAPHIC_CONFIG
    {
        public UInt32 WIDTH;
        public UInt32 HEIGHT;
        public UInt32 BPP;
        public UInt32 FREQUENCY;
        public UInt32 ANTIALIASING_LEVEL;
        public UInt32 ANISOTROPIC_LEVEL;
        public bool WINDOWED;
        public UInt32 SHADOW_LEVEL;
        public UInt32 SOFTWARE_TILING;
        public UInt32 VISIBILITY;       // fog visibility
        public UInt32 GAMMA;
    }

    public class SOUND_CONFIG
    {
        /// <summary>
        /// Music volume is fractional, while voice volume is a whole number; the sound page formats
        /// each one differently.
        /// </summary>
        public float MUSIC_VOLUME;
        public UInt32 VOICE_VOLUME;
    }

    public class OTHER_CONFIG
    {
        public bool SOFTWARE_CURSOR;
        public bool DECOMPRESSED_TEXTURE;
        public bool USE_DEFAULT_IME;
        public bool OBJECT_CULLING;
        public bool VIEW_CHAT;
        public bool ALWAYS_VIEW_NAME;
        public bool SHOW_DAMAGE;
        public bool SHOW_SALESTEXT;
    }
    public class LAUNCHER_CONFIG
    {
        public int IS_SAVE_ID;
        public string SAVE_ID;
        /// <summary>
        /// Gives the launcher section a known starting state of 0 and an empty string, instead of a
        /// null string.
        /// </summary>
        public LAUNCHER_CONFIG()
        {
            this.IS_SAVE_ID = 0;
            this.SAVE_ID = "";
        }
    }
    public class CONFIG
    {
        public GRAPHIC_CONFIG GRAPHIC;
        public SOUND_CONFIG SOUND;
        public OTHER_CONFIG OTHER;
        public LAUNCHER_CONFIG LAUNCHER;
    }
}
