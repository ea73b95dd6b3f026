/*
 * Opens a serial link to the device and sends it request-and-reply commands. The port field is
 * shared: Connect replaces it, WriteLine reads and writes through it, and closing the window
 * closes it. Results and failures go to the status label. WriteLine also rethrows any failure as
 * an Exception with the message "com", so callers can catch it. The console window is built with a
 * reference to this form.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace LightBridgeMax
{
    /// <summary>
    /// Main window: picks and opens the serial port, opens the console and carries out all device
    /// input and output.
    /// </summary>
    public class FormMain : Form
    {
        /// <summary>
        /// Starts as an unopened port, so WriteLine and the close handler have an object before any
        /// connect. A WriteLine then fails because the port is closed.
        /// </summary>
        private SerialPort port = new SerialPort();
        private System.Windows.Forms.ComboBox cboPort;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnConsole;
        private System.Windows.Forms.Label lblStatus;

        public FormMain()
        {
            InitializeComponent();
            // Filled once at construction. Connect reads the box's Text, so a name typed into the
            // box works too.
            cboPort.Items.AddRange(SerialPort.GetPortNames());
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            // Closes the current connection before replacing it, so at most one port is open.
            if (port.IsOpen)
                port.Close();

            try
            {
                // 9600 baud, 8 data bits, no parity, one stop bit; each line ends with a carriage
                // return.
                port = new SerialPort(cboPort.Text, 9600, Parity.None, 8, StopBits.One);
                port.NewLine = "\r";
                // Without these timeouts a silent device would block the UI thread for good. With
                // them, ReadLine gives up after one second and WriteLine reports the
                // TimeoutException as "com".
                port.ReadTimeout = 1000;
                port.WriteTimeout = 1000;
                port.Open();
                lblStatus.Text = "Connected to " + port.PortName;
            }
            catch (Exception ex)
            {
                // Catches failures from both the constructor (for example an empty name) and Open.
                // The field then holds the previous, closed port or a new unopened one, so
                // WriteLine fails until a connect succeeds.
                lblStatus.Text = "Not connected: " + ex.Message;
            }
        }

        private void btnConsole_Click(object sender, EventArgs e)
        {
            FormConsole console = new FormConsole(this);
            // Puts the console's top-left corner at this window's top-right corner.
            console.Location = new Point(this.Right, this.Top);
            console.Show();
        }

        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            port.Close();
        }

        /// <summary>
        /// Sends one command line and returns the device's reply line. Any serial failure is told
        /// in the status line and thrown as "com".
        /// </summary>
        public string WriteLine(string cmd)
        {
            try
            {
                // Input left over from an earlier command would be taken for this one's reply.
                port.DiscardInBuffer();
                port.WriteLine(cmd);
                // ReadLine drops the ending CR, so a reply line "OK LAMS\r" returns as "OK LAMS".
                return port.ReadLine();
            }
            catch (Exception ex)
            {
                lblStatus.Text = "Communication failed: " + ex.Message;
                // Callers see only the marker "com"; the cause is shown in the status label.
                throw new Exception("com");
            }
        }

        #region Windows Designer

        private void InitializeComponent()
        {
            this.cboPort = new System.Windows.Forms.ComboBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnConsole = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cboPort
            // 
            this.cboPort.FormattingEnabled = true;
            this.cboPort.Location = new System.Drawing.Point(12, 12);
            this.cboPort.Name = "cboPort";
            this.cboPort.Size = new System.Drawing.Size(180, 21);
            this.cboPort.TabIndex = 0;
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(198, 11);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(75, 23);
            this.btnConnect.TabIndex = 1;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnConsole
            // 
            this.btnConsole.Location = new System.Drawing.Point(279, 11);
            this.btnConsole.Name = "btnConsole";
            this.btnConsole.Size = new System.Drawing.Size(75, 23);
            this.btnConsole.TabIndex = 2;
            this.btnConsole.Text = "Console";
            this.btnConsole.UseVisualStyleBackColor = true;
            this.btnConsole.Click += new System.EventHandler(this.btnConsole_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 44);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(342, 23);
            this.lblStatus.TabIndex = 3;
            this.lblStatus.Text = "Not connected";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(366, 76);
            this.Controls.Add(this.cboPort);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.btnConsole);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Text = "LightBridgeMax";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
