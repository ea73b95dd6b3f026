/*
 * Find searches nested controls and returns the first match, so an unknown name throws instead of
 * returning null. Call invokes private instance handlers with the arguments given. Connect types a
 * port name, clicks Connect and returns the status text.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace LightBridgeMax.Tests
{
    /// <summary>
    /// Reaches the windows' controls by name and their handlers as the window's own events call
    /// them.
    /// </summary>
    internal static class Ui
    {
        public static string DevicePort
        {
            // When the variable is unset, this hint serves as the port name. Connecting then
            // fails, and the hint appears in any assertion that compares against DevicePort.
            get { return Environment.GetEnvironmentVariable("DEVICE_PORT") ?? "DEVICE_PORT is not set: run under stubs/with-device"; }
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static void Call(Form form, string handler, params object[] args)
        {
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
        }

        public static string Connect(FormMain main, string port)
        {
            Find<ComboBox>(main, "cboPort").Text = port;
            Find<Button>(main, "btnConnect").PerformClick();
            return Find<Label>(main, "lblStatus").Text;
        }
    }
}
