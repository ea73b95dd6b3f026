/*
 * Pairs a mode with per-channel intensity and sequence-selection arrays, sized Global.CHANNELS by
 * the constructor, and an on flag.
 */
namespace LightBridgeMax
{
    public struct Preset
    {
        public Mode Mode;
        public decimal[] Intensity;
        public int[] SeqSel;
        public bool on;

        public Preset(Mode m)
        {
            Mode = m;
            Intensity = new decimal[Global.CHANNELS];
            SeqSel = new int[Global.CHANNELS];
            on = false;
        }
    }
}
