/*
 * Runs a borderless console window that sends text to the main form and logs each exchange in a
 * read-only box, with commands in dark green and tab-indented replies in red. Pressing Enter in
 * the combo box and clicking the CSS? button both go through Send. Send calls the main form's
 * WriteLine and waits for the reply string, then adds the command to the combo's drop-down
 * history. The toolbar also serves as a drag handle. Its plus and minus buttons step zoomIndex
 * through three fixed layouts, each set by one resize method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace LightBridgeMax
{
    public class FormConsole : Form
    {
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Posting a left-button-down on the caption makes Windows run its own window-move loop,
        /// which is how this borderless form gets dragged.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        /// <summary>
        /// The form that carries out each command in Send; it must be set before anything is sent.
        /// </summary>
        private FormMain mainForm;
        /// <summary>
        /// Current size step: 0 is small (320x274), 1 is mid (384x328) and 2 is large (480x410). It
        /// starts at 0 to match the designer's initial size.
        /// </summary>
        private int zoomIndex = 0;
        private System.Windows.Forms.Panel pnlMenu;
        private System.Windows.Forms.PictureBox picTopIcon;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ImageList imageListStatus;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClose;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMinimize;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlBackground;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomIn;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomOut;
        private System.Windows.Forms.RichTextBox richWindow;
        private System.Windows.Forms.ComboBox cboCommand;
        private System.Windows.Forms.Button btnCss;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;

        public FormConsole(FormMain form)
        {
            InitializeComponent();
            mainForm = form;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void toolStripMenuItemExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void toolStripMenuItemMinimize_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void toolStripMenuItemZoomOut_Click(object sender, EventArgs e)
        {
            // The guard keeps the index within 0 to 2, so each value maps to exactly one layout
            // method.
            if (zoomIndex <= 0)
                return;

            // Stepping down from 2 gives 1, so MidForm applies the 384x328 layout.
            zoomIndex--;
            switch (zoomIndex)
            {
                case 0: SmallForm(); break;
                case 1: MidForm(); break;
            }
        }

        private void toolStripMenuItemZoomIn_Click(object sender, EventArgs e)
        {
            // 2 is the largest step; pressing zoom in there does nothing.
            if (zoomIndex >= 2)
                return;

            zoomIndex++;
            switch (zoomIndex)
            {
                case 1: MidForm(); break;
                case 2: LargeForm(); break;
            }

        }
        private void cboCommand_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Only the Enter key sends the typed text.
                if (e.KeyChar == (char)Keys.Enter)
                {
                    Send(cboCommand.Text);
                }
            }
            catch (Exception ex)
            {
                // Any other exception is rethrown as a new Exception carrying only the message, so
                // its original type and stack trace are lost.
                if (ex.Message != "com")
                    throw new Exception(ex.Message);
            }
        }

        private void toolStripMenuItemClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void toolStrip_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The toolstrip holds the mouse capture after a button press; releasing it lets
                // the posted caption message start the move.
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        private void btnCss_Click(object sender, EventArgs e)
        {
            try
            {
                Send("CSS?");
            }
            catch (Exception ex)
            {
                // As on Enter, a serial failure ("com") is already told in the main window's
                // status line, so it is swallowed.
                if (ex.Message != "com")
                    throw new Exception(ex.Message);
            }
        }

        #region Private Functions

        private void SmallForm()
        {
            // Suspending layout applies all size changes before the docked children are laid out
            // again, instead of once per property.
            this.SuspendLayout();

            // General form changes
            this.Width = 320;
            this.Height = 274;
            // The menu panel height matches the 22-pixel icon and buttons, so the docked toolbar
            // and icon fill it exactly.
            pnlMenu.Height = 22;

            // Top Icon
            picTopIcon.Width = 22;
            picTopIcon.Height = 22;
            picTopIcon.Image = global::LightBridgeMax.Properties.Resources.Icon22x22No_Border;

            // Zoom Button
            toolStripMenuItemZoomOut.Width = 22;
            toolStripMenuItemZoomOut.Height = 22;
            toolStripMenuItemZoomOut.Image = global::LightBridgeMax.Properties.Resources.Minus;
            toolStripMenuItemZoomIn.Width = 22;
            toolStripMenuItemZoomIn.Height = 22;
            toolStripMenuItemZoomIn.Image = global::LightBridgeMax.Properties.Resources.Plus;

            // Zoom Menu
            toolStripMenuItemMinimize.Width = 22;
            toolStripMenuItemMinimize.Height = 22;
            toolStripMenuItemClose.Width = 22;
            toolStripMenuItemClose.Height = 22;
            // The close button's font grows with each step: 9.75, 9.9 and 12.375 points.
            toolStripMenuItemClose.Font = new Font(toolStripMenuItemClose.Font.FontFamily, 9.75F);

            this.ResumeLayout();
        }

        /// <summary>
        /// Roughly 1.2 times the small layout, with 26-pixel icons and buttons.
        /// </summary>
        private void MidForm()
        {
            this.SuspendLayout();

            // General form changes
            this.Width = 384;
            this.Height = 328;
            pnlMenu.Height = 26;

            // Top Icon
            picTopIcon.Width = 26;
            picTopIcon.Height = 26;
            picTopIcon.Image = global::LightBridgeMax.Properties.Resources.Icon26x26No_Border;

            // Zoom Button
            toolStripMenuItemZoomOut.Width = 26;
            toolStripMenuItemZoomOut.Height = 26;
            toolStripMenuItemZoomOut.Image = global::LightBridgeMax.Properties.Resources.Minus26x26;
            toolStripMenuItemZoomIn.Width = 26;
            toolStripMenuItemZoomIn.Height = 26;
            toolStripMenuItemZoomIn.Image = global::LightBridgeMax.Properties.Resources.Plus26x26;

            // Zoom Menu
            toolStripMenuItemMinimize.Width = 26;
            toolStripMenuItemMinimize.Height = 26;
            toolStripMenuItemClose.Width = 26;
            toolStripMenuItemClose.Height = 26;
            toolStripMenuItemClose.Font = new Font(toolStripMenuItemClose.Font.FontFamily, 9.9F);

            this.ResumeLayout();
        }

        /// <summary>
        /// Roughly 1.5 times the small layout, with 32-pixel icons and buttons.
        /// </summary>
        private void LargeForm()
        {
            this.SuspendLayout();

            // General form changes
            this.Width = 480;
            this.Height = 410;
            pnlMenu.Height = 32;

            // Top Icon
            picTopIcon.Width = 32;
            picTopIcon.Height = 32;
            picTopIcon.Image = global::LightBridgeMax.Properties.Resources.NoBorder32x32;

            // Zoom Button
            toolStripMenuItemZoomOut.Width = 32;
            toolStripMenuItemZoomOut.Height = 32;
            toolStripMenuItemZoomOut.Image = global::LightBridgeMax.Properties.Resources.Minus32x32;
            toolStripMenuItemZoomIn.Width = 32;
            toolStripMenuItemZoomIn.Height = 32;
            toolStripMenuItemZoomIn.Image = global::LightBridgeMax.Properties.Resources.Plus32x32;

            // Zoom Menu
            toolStripMenuItemMinimize.Width = 32;
            toolStripMenuItemMinimize.Height = 32;
            toolStripMenuItemClose.Width = 32;
            toolStripMenuItemClose.Height = 32;
            toolStripMenuItemClose.Font = new Font(toolStripMenuItemClose.Font.FontFamily, 12.375F);

            this.ResumeLayout();
        }

        /// <summary>
        /// Appends the command and colors it, waits for the reply from the main form, records the
        /// command in history, and then appends and colors the reply.
        /// </summary>
        private void Send(string cmd)
        {
            // Recording the length before and after the append gives exactly the new text's range.
            // For example, a 10-character log plus "CSS?" gives Select(10, 4).
            int start = richWindow.TextLength;
            richWindow.AppendText(cmd);
            int end = richWindow.TextLength;

            richWindow.Select(start, end - start);
            richWindow.SelectionColor = Color.DarkGreen;
            // Collapsing the selection keeps the colored text from staying highlighted.
            richWindow.SelectionLength = 0; // clear

            // If WriteLine throws, the command is already logged in green but no history entry or
            // reply is added; both callers catch the exception.
            String response = mainForm.WriteLine(cmd);
            // Each send adds an entry, repeats included, so the drop-down lists every command in
            // order.
            cboCommand.Items.Add(cmd);
            // Selecting the text lets new typing replace it, while Enter can still re-send it
            // unchanged.
            cboCommand.SelectAll();

            start = richWindow.TextLength;
            // The command has no line break of its own, so the reply follows it on the same line
            // after a tab. The CRLF starts the next exchange on a new line.
            richWindow.AppendText("\t" + response + "\r\n");
            end = richWindow.TextLength;
            richWindow.Select(start, end - start);
            richWindow.SelectionColor = Color.Red;
            richWindow.SelectionLength = 0; // clear
        }

        #endregion

        #region Windows Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the initial small layout, matching zoomIndex 0, and wires up the click, key and
        /// mouse handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConsole));
            this.pnlMenu = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMinimize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.picTopIcon = new System.Windows.Forms.PictureBox();
            this.imageListStatus = new System.Windows.Forms.ImageList(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlBackground = new System.Windows.Forms.Panel();
            this.richWindow = new System.Windows.Forms.RichTextBox();
            this.btnCss = new System.Windows.Forms.Button();
            this.cboCommand = new System.Windows.Forms.ComboBox();
            this.pnlMenu.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTopIcon)).BeginInit();
            this.pnlBackground.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMenu
            // 
            this.pnlMenu.Controls.Add(this.toolStrip);
            this.pnlMenu.Controls.Add(this.picTopIcon);
            this.pnlMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMenu.Location = new System.Drawing.Point(0, 0);
            this.pnlMenu.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMenu.Name = "pnlMenu";
            this.pnlMenu.Size = new System.Drawing.Size(318, 22);
            this.pnlMenu.TabIndex = 20;
            // 
            // toolStrip
            // 
            this.toolStrip.AutoSize = false;
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemClose,
            this.toolStripMenuItemMinimize,
            this.toolStripMenuItemZoomOut,
            this.toolStripMenuItemZoomIn,
            this.toolStripLabel1});
            this.toolStrip.Location = new System.Drawing.Point(22, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(296, 22);
            this.toolStrip.TabIndex = 51;
            this.toolStrip.Text = "toolStrip1";
            this.toolStrip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseDown);
            // 
            // toolStripMenuItemClose
            // 
            this.toolStripMenuItemClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripMenuItemClose.AutoSize = false;
            this.toolStripMenuItemClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripMenuItemClose.Image = global::LightBridgeMax.Properties.Resources.close;
            this.toolStripMenuItemClose.Name = "toolStripMenuItemClose";
            this.toolStripMenuItemClose.Size = new System.Drawing.Size(22, 22);
            this.toolStripMenuItemClose.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.toolStripMenuItemClose.Click += new System.EventHandler(this.toolStripMenuItemClose_Click);
            // 
            // toolStripMenuItemMinimize
            // 
            this.toolStripMenuItemMinimize.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripMenuItemMinimize.AutoSize = false;
            this.toolStripMenuItemMinimize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripMenuItemMinimize.Image = global::LightBridgeMax.Properties.Resources.icon;
            this.toolStripMenuItemMinimize.Name = "toolStripMenuItemMinimize";
            this.toolStripMenuItemMinimize.Size = new System.Drawing.Size(22, 22);
            this.toolStripMenuItemMinimize.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.toolStripMenuItemMinimize.Click += new System.EventHandler(this.toolStripMenuItemMinimize_Click);
            // 
            // toolStripMenuItemZoomOut
            // 
            this.toolStripMenuItemZoomOut.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripMenuItemZoomOut.AutoSize = false;
            this.toolStripMenuItemZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripMenuItemZoomOut.Image = global::LightBridgeMax.Properties.Resources.Minus;
            this.toolStripMenuItemZoomOut.Name = "toolStripMenuItemZoomOut";
            this.toolStripMenuItemZoomOut.Size = new System.Drawing.Size(22, 22);
            this.toolStripMenuItemZoomOut.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.toolStripMenuItemZoomOut.ToolTipText = "Zoom Out";
            this.toolStripMenuItemZoomOut.Click += new System.EventHandler(this.toolStripMenuItemZoomOut_Click);
            // 
            // toolStripMenuItemZoomIn
            // 
            this.toolStripMenuItemZoomIn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripMenuItemZoomIn.AutoSize = false;
            this.toolStripMenuItemZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripMenuItemZoomIn.Image = global::LightBridgeMax.Properties.Resources.Plus;
            this.toolStripMenuItemZoomIn.Name = "toolStripMenuItemZoomIn";
            this.toolStripMenuItemZoomIn.Size = new System.Drawing.Size(22, 22);
            this.toolStripMenuItemZoomIn.Text = "toolStripMenuItem1";
            this.toolStripMenuItemZoomIn.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.toolStripMenuItemZoomIn.ToolTipText = "Zoom In";
            this.toolStripMenuItemZoomIn.Click += new System.EventHandler(this.toolStripMenuItemZoomIn_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(111, 19);
            this.toolStripLabel1.Text = "pE-400max Console";
            // 
            // picTopIcon
            // 
            this.picTopIcon.Dock = System.Windows.Forms.DockStyle.Left;
            this.picTopIcon.Image = global::LightBridgeMax.Properties.Resources.Icon22x22No_Border;
            this.picTopIcon.Location = new System.Drawing.Point(0, 0);
            this.picTopIcon.Name = "picTopIcon";
            this.picTopIcon.Size = new System.Drawing.Size(22, 22);
            this.picTopIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picTopIcon.TabIndex = 22;
            this.picTopIcon.TabStop = false;
            // 
            // imageListStatus
            // 
            this.imageListStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListStatus.ImageStream")));
            this.imageListStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListStatus.Images.SetKeyName(0, "Status-NoComms.png");
            this.imageListStatus.Images.SetKeyName(1, "Status-OK.png");
            this.imageListStatus.Images.SetKeyName(2, "Status-Warn.png");
            this.imageListStatus.Images.SetKeyName(3, "Status-Fault.png");
            // 
            // pnlBackground
            // 
            this.pnlBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlBackground.Controls.Add(this.richWindow);
            this.pnlBackground.Controls.Add(this.btnCss);
            this.pnlBackground.Controls.Add(this.cboCommand);
            this.pnlBackground.Controls.Add(this.pnlMenu);
            this.pnlBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBackground.Location = new System.Drawing.Point(0, 0);
            this.pnlBackground.Name = "pnlBackground";
            this.pnlBackground.Size = new System.Drawing.Size(320, 274);
            this.pnlBackground.TabIndex = 49;
            // 
            // richWindow
            // 
            this.richWindow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richWindow.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richWindow.Location = new System.Drawing.Point(0, 22);
            this.richWindow.Name = "richWindow";
            this.richWindow.ReadOnly = true;
            this.richWindow.Size = new System.Drawing.Size(318, 204);
            this.richWindow.TabIndex = 1;
            this.richWindow.TabStop = false;
            this.richWindow.Text = "";
            // 
            // btnCss
            // 
            this.btnCss.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnCss.Location = new System.Drawing.Point(0, 226);
            this.btnCss.Name = "btnCss";
            this.btnCss.Size = new System.Drawing.Size(318, 23);
            this.btnCss.TabIndex = 21;
            this.btnCss.Text = "CSS?";
            this.btnCss.UseVisualStyleBackColor = true;
            this.btnCss.Click += new System.EventHandler(this.btnCss_Click);
            // 
            // cboCommand
            // 
            this.cboCommand.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cboCommand.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboCommand.FormattingEnabled = true;
            this.cboCommand.Location = new System.Drawing.Point(0, 249);
            this.cboCommand.Name = "cboCommand";
            this.cboCommand.Size = new System.Drawing.Size(318, 23);
            this.cboCommand.TabIndex = 0;
            this.cboCommand.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cboCommand_KeyPress);
            // 
            // FormConsole
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 274);
            this.Controls.Add(this.pnlBackground);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormConsole";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "pE-400max LightBridge";
            this.pnlMenu.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTopIcon)).EndInit();
            this.pnlBackground.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
