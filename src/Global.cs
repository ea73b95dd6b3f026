namespace LightBridgeMax
{
    // Data Structures
    public struct Wave
    {
        public string Label;
        public char Channel;

    }

    /// <summary>
    /// Access to Global variables and Objects
    /// </summary>
    public static class Global
    {
        // Data memebers
        private static int channels = 4; // Default 4Ch device
        /// <summary>
        /// Sized to match the channel count so each index is one channel; Wave is a struct, so
        /// every slot starts with a null Label and a zero Channel until filled.
        /// </summary>
        public static Wave[] Waves = new Wave[4]; // Default 4Ch device
        /// <summary>
        /// Read-only; nothing shown changes it from 4, so it should stay equal to the length of
        /// Waves.
        /// </summary>
        public static int CHANNELS
        {
            get
            {
                return channels;
            }
        }
    }

    /// <summary>
    /// USB mode: Bootload or COM?
    /// </summary>
    public enum UsbState
    {
        Unknown = 0,
        Off = 1,
        Com = 2,
        Boot = 3
    }


    /// <summary>
    /// Basic run modes supported:
    /// (0) Legacy for compatibility with earlier user interface
    /// 1) Edit Sequences stored in non-volatile memory
    /// (2) Run Single Sequence stored in non-volatile memory
    /// (3) Diagnostics and Debugging
    /// 4) Demo -- no serial port connected, but run on-screen Demo mode.
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// Values are fixed explicitly, so code that stores or sends a mode as a number keeps
        /// working if members are reordered.
        /// </summary>
        LEGACY=0,SEQ_EDIT=1,SEQ_RUN=2,DIAG=3,DEMO=4
    };


}
