/*
 * Pins the shared definitions. Per-channel arrays must be sized by Global.CHANNELS and
 * zero-filled, and a new preset must be off and in the mode it was given. The Mode and UsbState
 * members must keep their integer values in order.
 */
using System.Linq;
using Xunit;

namespace LightBridgeMax.Tests
{
    public class GlobalTests
    {
        [Fact]
        public void NewPreset_HasZeroedArraysForEachChannelAndStartsOff()
        {
            Preset preset = new Preset(Mode.SEQ_RUN);

            Assert.Equal(Global.CHANNELS, Global.Waves.Length);
            Assert.Equal(new decimal[Global.CHANNELS], preset.Intensity);
            Assert.Equal(new int[Global.CHANNELS], preset.SeqSel);
            Assert.False(preset.on);
            Assert.Equal(Mode.SEQ_RUN, preset.Mode);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, new[] { Mode.LEGACY, Mode.SEQ_EDIT, Mode.SEQ_RUN, Mode.DIAG, Mode.DEMO }.Cast<int>());
            Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { UsbState.Unknown, UsbState.Off, UsbState.Com, UsbState.Boot }.Cast<int>());
        }
    }
}
