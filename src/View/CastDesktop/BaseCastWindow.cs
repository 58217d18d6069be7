/*
 * Makes a borderless WinForms base window with a shadow that can be dragged by its client area.
 * When the handle is created, CreateParams asks DWM whether composition is on and stores the
 * answer in m_aeroEnabled. Without composition it adds the class drop-shadow style. With
 * composition, WndProc extends the DWM frame on each non-client paint. WndProc passes every
 * message to the base class first, then turns client-area hits into caption hits.
 */
using ValvaTo.Helper;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace ValvaTo.View.CastDesktop
{
    public class BaseCastWindow : Form
    {
        /// <summary>
        /// Set by CreateParams when the handle is created, and read by WndProc to choose the DWM
        /// path, so it is false until a handle exists.
        /// </summary>
        private bool m_aeroEnabled;                     // variables for box shadow

        private System.ComponentModel.IContainer components = null;

        public BaseCastWindow()
        {
            m_aeroEnabled = false;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            AutoScaleMode = AutoScaleMode.Dpi;
            InitializeComponent();
        }

        private bool CheckAeroEnabled()
        {
            // DWM composition exists only from OS major version 6 on, so older systems return
            // false without calling into DWM.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                int enabled = 0;
                WindowsAPIHelper.DwmIsCompositionEnabled(ref enabled);
                return (enabled == 1) ? true : false;
            }
            return false;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // Recomputed on every read, so a recreated handle picks up the current composition
                // state.
                m_aeroEnabled = CheckAeroEnabled();

                CreateParams cp = base.CreateParams;
                
                if (!m_aeroEnabled)                 // 当DWM阴影关闭时可以开启窗体类阴影效果（在Win7下不必要）
                    cp.ClassStyle |= WindowsAPIHelper.CS_DROPSHADOW; // 为窗体类开阴影

                return cp;
            }
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)WinMsg.WM_NCPAINT:
                    {
                        if (m_aeroEnabled)
                        {
                            var v = 2;
                            WindowsAPIHelper.DwmSetWindowAttribute(this.Handle, 2, ref v, 4);
                            // A one-pixel margin on each edge extends the DWM frame into the
                            // client area of the borderless form.
                            WindowsAPIHelper.MARGINS margins = new WindowsAPIHelper.MARGINS()
                            {
                                bottomHeight = 1,
                                leftWidth = 1,
                                rightWidth = 1,
                                topHeight = 1
                            };
                            WindowsAPIHelper.DwmExtendFrameIntoClientArea(this.Handle, ref margins);
                        }
                    }
                    break;
                case (int)WinMsg.WM_LBUTTONDOWN://鼠标左键按下的消息
                    Trace.WriteLine("LButtonDOWN``````````````````````````````");
                    break;
                case (int)WinMsg.WM_LBUTTONUP://鼠标左键抬起的消息
                    Trace.WriteLine("WM_LBUTTONUP");
                    break;
            }

            // The base handler runs first so the WM_NCHITTEST check below sees the default
            // hit-test result.
            base.WndProc(ref m);
            if (m.Msg == (int)WinMsg.WM_NCHITTEST)
            {
                // 1 is the client-area hit code. Reporting HTCAPTION instead lets a left-button
                // drag anywhere in the client area move the window.
                if ((int)m.Result == 0x1)
                    m.Result = WindowsAPIHelper.HTCAPTION;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer support - not traditional Designer generated code
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

    }
}
