/*
 * Runs the Windows Forms user interface with the main form, and if an exception escapes it, shows
 * that exception's message in an error box before the program ends.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

namespace LightBridgeMax
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            
            try
            {

                // Visual styles and text rendering must be set before any form is created.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormMain());
            }
            catch (Exception ex)
            {

                // Passing true asks for file and line details, which are present only when debug
                // symbols are available.
                StackTrace st = new StackTrace(ex, true);
                StackFrame[] sf = st.GetFrames();
                List<StackFrame> errorFrames = new List<StackFrame>();
                foreach (StackFrame aFrame in sf)
                {
                    // A line number of zero means the frame has no source information, so it is
                    // left out of errorFrames.
                    if (aFrame.GetFileLineNumber() != 0)
                        errorFrames.Add(aFrame);
                }

                // After this box closes, Main returns and the process exits.
                System.Windows.Forms.MessageBox.Show("There is an unexpected errror occured. The error message is as below:\n\n" + ex.Message,
                    "Shut Down", MessageBoxButtons.OK, MessageBoxIcon.Error);
               

            }


       }
    }
}
