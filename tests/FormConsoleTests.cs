/*
 * Drives the console window through its controls and private handlers, with a main window behind
 * it. The tests check how commands and replies are logged, what bytes reach the device, and how a
 * dead line is handled. They also check zoom, minimise, close and a mouse press on the tool strip.
 * The constructor builds a fresh pair of windows for each test and Dispose destroys both, so no
 * state passes between tests. Only tests that call Ui.Connect have a device; in the others the
 * port stays unopened.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace LightBridgeMax.Tests
{
    public class FormConsoleTests : IDisposable
    {
        private FormMain main = new FormMain();
        private FormConsole console;
        private ToolStrip toolStrip;
        private RichTextBox richWindow;

        public FormConsoleTests()
        {
            main.Show();
            console = new FormConsole(main);
            console.Show();
            toolStrip = Ui.Find<ToolStrip>(console, "toolStrip");
            richWindow = Ui.Find<RichTextBox>(console, "richWindow");
        }

        public void Dispose()
        {
            console.Dispose();
            main.Dispose();
        }

        /// <summary>
        /// Sets the text, then raises the key-press handler with a carriage return, as pressing
        /// Enter would.
        /// </summary>
        private void Enter(string cmd)
        {
            ComboBox cboCommand = Ui.Find<ComboBox>(console, "cboCommand");
            cboCommand.Text = cmd;
            Ui.Call(console, "cboCommand_KeyPress", cboCommand, new KeyPressEventArgs('\r'));
        }

        /// <summary>
        /// Selects the range in the log, so SelectionColor reports that range's colour.
        /// </summary>
        private Color ColorAt(int start, int length)
        {
            richWindow.Select(start, length);
            return richWindow.SelectionColor;
        }

        [Fact]
        public void EnterAndCss_LogEachCommandInGreenWithItsOwnReplyInRed()
        {
            Ui.Connect(main, Ui.DevicePort);

            Enter("LAMS");
            Ui.Find<Button>(console, "btnCss").PerformClick();

            // Each entry is the command, a tab, the reply and a line break. CR is removed first so
            // that only this layout is compared.
            Assert.Equal("LAMS\tOK LAMS\nCSS?\tOK CSS?\n", richWindow.Text.Replace("\r", ""));
            // "LAMS" covers offsets 0–3. After the tab at 4, "OK LAMS" covers offsets 5–11.
            Assert.Equal(Color.DarkGreen, ColorAt(0, 4));
            Assert.Equal(Color.Red, ColorAt(5, 7));
            // The command box history is expected to hold both commands in order, including the
            // one the CSS button sent.
            Assert.Equal(new[] { "LAMS", "CSS?" }, Ui.Find<ComboBox>(console, "cboCommand").Items.Cast<string>());
        }

        [Fact]
        public void Enter_SendsTheDeviceOnlyTheCommand()
        {
            // The test answers on the far end of a socat pseudo-terminal pair, once.
            string port = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), far = port + ".far";
            // The GUID keeps the two link names unique. Socat creates each link to its
            // pseudo-terminal, and the loop waits until both exist before either is opened.
            Process socat = Process.Start("socat", "pty,raw,echo=0,link=" + port + " pty,raw,echo=0,link=" + far);
            while (!File.Exists(port) || !File.Exists(far))
                Thread.Sleep(50);
            try
            {
                using (SerialPort device = new SerialPort(far) { NewLine = "\r", ReadTimeout = 5000 })
                {
                    device.Open();
                    // Reads one CR-ended line at the far end and answers it once with "OK " in
                    // front. ReadTimeout caps the wait at five seconds.
                    Task reply = Task.Run(() => device.WriteLine("OK " + device.ReadLine()));
                    Ui.Connect(main, port);

                    Enter("LAMS");
                    reply.Wait();

                    Assert.Equal("LAMS\tOK LAMS\n", richWindow.Text.Replace("\r", ""));
                    // Nothing is left unread at the far end, so the console sent "LAMS" and its CR
                    // and no extra bytes.
                    Assert.Equal(0, device.BytesToRead);
                }
            }
            finally
            {
                // Stops socat whether or not the assertions passed.
                socat.Kill();
            }
        }

        [Fact]
        public void EnterAndCss_WithTheLineDown_AreSwallowedAndTheConsoleStaysUsable()
        {
            // No connect is made, so each WriteLine throws "com". The console is expected to catch
            // it, stay open and log only the bare commands, "LAMSCSS?".
            Enter("LAMS");
            Ui.Find<Button>(console, "btnCss").PerformClick();

            Assert.True(console.Visible);
            Assert.Equal("LAMSCSS?", richWindow.Text);
        }

        [Fact]
        public void Zoom_StepsThroughTheThreeSizesWithTheirIconsAndStopsAtEachEnd()
        {
            ToolStripItem zoomIn = toolStrip.Items["toolStripMenuItemZoomIn"];
            ToolStripItem zoomOut = toolStrip.Items["toolStripMenuItemZoomOut"];
            PictureBox picTopIcon = Ui.Find<PictureBox>(console, "picTopIcon");

            // One step in from the opening size gives 384×328, with 26-pixel icons.
            zoomIn.PerformClick();
            Assert.Equal(new Size(384, 328), console.Size);
            Assert.Equal(26, picTopIcon.Image.Width);
            Assert.Equal(26, zoomIn.Image.Width);
            // The first click reaches 480×410 and the second changes nothing, so the largest size
            // is the upper stop.
            zoomIn.PerformClick();
            zoomIn.PerformClick();
            Assert.Equal(new Size(480, 410), console.Size);
            Assert.Equal(32, picTopIcon.Image.Width);
            Assert.Equal(32, zoomOut.Image.Width);

            zoomOut.PerformClick();
            Assert.Equal(new Size(384, 328), console.Size);
            // From 384×328 the first click reaches 320×274 with 22-pixel icons, and the second is
            // ignored at the lower stop.
            zoomOut.PerformClick();
            zoomOut.PerformClick();
            Assert.Equal(new Size(320, 274), console.Size);
            Assert.Equal(22, picTopIcon.Image.Width);
            Assert.Equal(22, zoomIn.Image.Width);
        }

        [Fact]
        public void MinimiseAndClose_ActOnTheConsole()
        {
            toolStrip.Items["toolStripMenuItemMinimize"].PerformClick();
            // The window manager iconifies the window a moment later.
            for (int i = 0; i < 40 && console.WindowState != FormWindowState.Minimized; i++)
            {
                // DoEvents lets the form process window-manager messages. Forty rounds of 50 ms
                // allow about two seconds.
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.Equal(FormWindowState.Minimized, console.WindowState);

            toolStrip.Items["toolStripMenuItemClose"].PerformClick();
            // Close must dispose the console, not only hide it.
            Assert.True(console.IsDisposed);
        }

        [Fact]
        public void MouseDownOnTheToolStrip_LeavesTheConsoleOpen()
        {
            // Sends a left press at (100, 10) straight to the handler. Only the console's survival
            // is checked.
            Ui.Call(console, "toolStrip_MouseDown", toolStrip, new MouseEventArgs(MouseButtons.Left, 1, 100, 10, 0));

            Assert.True(console.Visible);
        }
    }
}
