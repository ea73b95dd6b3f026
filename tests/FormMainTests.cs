/*
 * Checks what Connect reports for an empty name, a missing port, and the device named by
 * DEVICE_PORT. That device answers each command with "OK " and the command. Also checks that the
 * console button opens the console beside the main window. Each test shows its own window and
 * disposes it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LightBridgeMax.Tests
{
    public class FormMainTests : IDisposable
    {
        private FormMain main = new FormMain();

        public FormMainTests()
        {
            main.Show();
        }

        public void Dispose()
        {
            main.Dispose();
        }

        [Fact]
        public void Connect_WithEmptyOrMissingPort_SaysWhyAndWriteLineFailsWithCom()
        {
            // An empty name fails in the SerialPort constructor and a missing path fails in Open.
            // Both must report the reason.
            Assert.StartsWith("Not connected: ", Ui.Connect(main, ""));
            Assert.StartsWith("Not connected: ", Ui.Connect(main, "/dev/no-such-port"));

            Exception ex = Assert.Throws<Exception>(() => main.WriteLine("CSS?"));
            Assert.Equal("com", ex.Message);
            Assert.StartsWith("Communication failed: ", Ui.Find<Label>(main, "lblStatus").Text);
        }

        [Fact]
        public void Connect_ToDevice_EachWriteLineGetsItsOwnReplyUntilTheWindowCloses()
        {
            Assert.Equal("Connected to " + Ui.DevicePort, Ui.Connect(main, Ui.DevicePort));

            Assert.Equal("OK LAMS", main.WriteLine("LAMS"));
            Assert.Equal("OK CSS?", main.WriteLine("CSS?"));

            main.Close();
            // Closing the window closes the port, so the next request fails with "com".
            Assert.Equal("com", Assert.Throws<Exception>(() => main.WriteLine("CSS?")).Message);
        }

        [Fact]
        public void Console_OpensBesideTheMainWindow()
        {
            Ui.Find<Button>(main, "btnConsole").PerformClick();

            FormConsole console = Application.OpenForms.OfType<FormConsole>().Single();
            Assert.True(console.Visible);
            Assert.Equal(new Point(main.Right, main.Top), console.Location);
            console.Dispose();
        }
    }
}
