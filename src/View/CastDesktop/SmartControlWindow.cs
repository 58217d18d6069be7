/*
 * A WinForms window for remote touch control: a 40-pixel top bar for dragging the window and
 * holding its buttons, above a video panel that fills the rest. Mouse presses, drags and releases
 * on the video panel are scaled to a 1920x1080 space, packed into a 24-byte touch packet and sent
 * as SmartControlMouseMoveEvent through WeakReferenceMessenger. Load registers the window for
 * StartMirrorFromWindowPCEvent, whose handler shows and centers it and starts the decoder. Closing
 * stops and destroys the decoder, unregisters and sends StopSmartControlEvent. SPanel, at the end,
 * paints nested white rounded rectangles.
 */
using ValvaTo.DllAPI.Capture;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using ValvaTo.Model.EventHandles.SmartControlEvent;
using ValvaTo.Properties;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CommunityToolkit.Mvvm.Messaging;
using BitConverter = System.BitConverter;
using System.Diagnostics;

namespace ValvaTo.View.CastDesktop
{
    public class SmartControlWindow : BaseCastWindow, IRecipient<StartMirrorFromWindowPCEvent>
    {
        /// <summary>
        /// Drag anchor, the cursor position within topPanel at mouse-down, used to offset each
        /// later move.
        /// </summary>
        private Point point;
        private WindowDialogYesOrNoCost closeCastWindow;
        private TableLayoutPanel rootLayoutPanel;
        /// <summary>
        /// Native handle of the video panel, exposed to code outside this window.
        /// </summary>
        public nint VideoHandle => videoPanel.Handle;
        private CastWindow.MouseDirection direction = CastWindow.MouseDirection.None;
        /// <summary>
        /// True from a top-bar mouse-down until mouse-up; move events only drag the window while it
        /// is set.
        /// </summary>
        private bool isMoving = false;
        /// <summary>
        /// True between a video-panel mouse-down and mouse-up, so that plain hovering sends no Move
        /// packets.
        /// </summary>
        private bool ismouseDown = false;
        private Panel videoPanel;
        /// <summary>
        /// Subtracted from every video-panel Y before scaling; it stays 0 in this class.
        /// </summary>
        private int heightReduce = 0;
        /// <summary>
        /// Counts top-bar move events that actually moved the window.
        /// </summary>
        public int FirstStart = 0;
        private Panel topPanel;
        private Button btnMinize;
        private Button btnClose;
        private Button btnTopmost;
        private Button btnNormalMax;
        private Label lbName;
        private ToolTip toolTip;
        private bool begin = false;
        private System.ComponentModel.IContainer components = null;

        public SmartControlWindow()
        {
            // These handlers run only once their events fire, so attaching them before the
            // controls exist is fine.
            this.FormClosed += RemoteControlWindow_FormClosed;
            this.Load += RemoteControlWindow_Load;
            this.FormClosing += RemoteControlWindow_FormClosing;
            InitializeComponent();
        }

        private void RemoteControlWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            SmartControlSDKService.Instance.StopDecoder();
            SmartControlSDKService.Instance.DestoryVideoDecoder();
        }

        private void RemoteControlWindow_Load(object sender, EventArgs e)
        {
            this.Name = "智能遥控";
            // Control events are wired here rather than in the constructor, after
            // InitializeComponent has created every control.
            topPanel.MouseDown += TopPanel_MouseDown;
            topPanel.MouseMove += TopPanel_MouseMove;
            topPanel.MouseUp += TopPanel_MouseUp;
            videoPanel.MouseMove += VideoPanel_MouseMove;
            videoPanel.MouseDown += VideoPanel_MouseDown;
            videoPanel.MouseUp += VideoPanel_MouseUp;
            btnTopmost.MouseHover += BtnTopmost_MouseHover;
            btnTopmost.MouseLeave += BtnTopmost_MouseLeave;
            btnTopmost.Click += BtnTopmost_Click;
            btnMinize.MouseHover += BtnMinize_MouseHover;
            btnMinize.MouseLeave += BtnMinize_MouseLeave;
            btnMinize.Click += BtnMinize_Click;
            btnNormalMax.MouseHover += BtnNormalMax_MouseHover;
            btnNormalMax.MouseLeave += BtnNormalMax_MouseLeave;
            btnNormalMax.Click += BtnNormalMax_Click;
            btnClose.MouseHover += BtnClose_MouseHover;
            btnClose.MouseLeave += BtnClose_MouseLeave;
            btnClose.Click += BtnClose_Click;
            //设置自定义按钮样式
            SetButton(btnTopmost);
            SetButton(btnMinize);
            SetButton(btnNormalMax);
            SetButton(btnClose);
            // From here until FormClosed unregisters it, Receive runs whenever
            // StartMirrorFromWindowPCEvent is sent.
            WeakReferenceMessenger.Default.Register<StartMirrorFromWindowPCEvent>(this);
            
        }
        public void SetWindowTitle(string name)
        {
            lbName.Text = name;
        }

        private void TopPanel_MouseUp(object sender, MouseEventArgs e)
        {
            isMoving = false;
        }

        private void TopPanel_MouseMove(object sender, MouseEventArgs e)
        {
            direction = CastWindow.MouseDirection.None;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (isMoving)
                {
                    // The form moves with the panel, so e.Location stays relative to the same
                    // anchor. For example, an anchor at (100,10) and a move event at (105,12)
                    // shift the window by (5,2).
                    Point move = new Point(e.Location.X - point.X, e.Location.Y - point.Y);
                    this.Location += new Size(move);
                    FirstStart++;
                }
            }

        }

        private void TopPanel_MouseDown(object sender, MouseEventArgs e)
        {
            point = e.Location;
            isMoving = true;
        }

        private void BtnClose_MouseLeave(object sender, EventArgs e)
        {
            btnClose.BackgroundImage = Resources.windowClose;
        }

        private void BtnNormalMax_MouseLeave(object sender, EventArgs e)
        {
            btnNormalMax.BackgroundImage = Resources.windowMax;
        }

        private void BtnMinize_MouseLeave(object sender, EventArgs e)
        {
            btnMinize.BackgroundImage = Resources.windowMin;
        }

        private void BtnTopmost_MouseLeave(object sender, EventArgs e)
        {
            // Restores the non-hover image; the hover handler swaps in the H variant.
            btnTopmost.BackgroundImage = Resources.buttonTopmosted;
        }

        private void BtnNormalMax_Click(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Normal)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            else
            {
                this.WindowState = FormWindowState.Normal;
            }
        }

        private void BtnMinize_Click1(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void BtnTopmost_Click(object sender, EventArgs e)
        {
            if (this.TopMost)
            {
                this.TopMost = false;
            }
            else
            {
                this.TopMost = true;
            }

        }

        private void BtnClose_MouseHover(object sender, EventArgs e)
        {
            toolTip.SetToolTip(this.btnClose, "关闭");
            btnClose.BackgroundImage = Resources.windowCloseH;
        }

        private void BtnNormalMax_MouseHover(object sender, EventArgs e)
        {
            btnNormalMax.BackgroundImage = Resources.windowMaxH;
            // The tooltip names the action the click would take: maximize when Normal, restore
            // otherwise.
            if (this.WindowState == FormWindowState.Normal)
            {
                toolTip.SetToolTip(this.btnNormalMax, "最大化");
               
            }
            else
            {
                toolTip.SetToolTip(this.btnNormalMax, "还原");
            }
        }

        private void BtnMinize_MouseHover(object sender, EventArgs e)
        {
            toolTip.SetToolTip(this.btnMinize, "最小化");
            btnMinize.BackgroundImage = Resources.windowMinH;
        }

        private void BtnTopmost_MouseHover(object sender, EventArgs e)
        {
            if (this.TopMost)
            {
                toolTip.SetToolTip(this.btnTopmost, "取消置顶");
            }
            else
            {
                toolTip.SetToolTip(this.btnTopmost, "置顶");
            }
            btnTopmost.BackgroundImage = Resources.buttonTopmostH;
        }

        /// <summary>
        /// Also strips focusability from the buttons, so clicking one does not take focus from the
        /// form.
        /// </summary>
        private void SetButton(Button button)
        {
            //通过反射获取GetType()的SetStyle方法
            System.Reflection.MethodInfo dInfo = button.GetType().GetMethod("SetStyle",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance
             |System.Reflection.BindingFlags.InvokeMethod);
            //执行button的SetStyle方法，将ControlStyles.Selectable设置为false，使按钮不可获得焦点
            dInfo.Invoke(button,System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.InvokeMethod, null,
                 new object[] { System.Windows.Forms.ControlStyles.Selectable, false },
                 System.Windows.Forms.Application.CurrentCulture);
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            //加入询问判断
            closeCastWindow = new WindowDialogYesOrNoCost("停止遥控", "是否停止遥控", "是", "否");
            // The dialog is a WPF window. Giving it this WinForms handle as owner lets CenterOwner
            // place it over this window and keeps it above this window while it is modal.
            new System.Windows.Interop.WindowInteropHelper(closeCastWindow).Owner = Handle;
            closeCastWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            (closeCastWindow.DataContext as WindowDialogYesOrNoViewModel).RequestClose += RemoteControlWindow_RequestClose;
            closeCastWindow.ShowDialog();
        }

        /// <summary>
        /// Closes the dialog first, then on Yes this window, which triggers FormClosing and FormClosed.
        /// </summary>
        private void RemoteControlWindow_RequestClose(ButtonResult obj)
        {
            closeCastWindow.Close();
            if (obj == ButtonResult.Yes)
            {
                this.Close();
            }
        }

        private void BtnMinize_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// The release sends a final Move at the current cursor position, then End, so the far side
        /// gets the last position before the touch ends.
        /// </summary>
        private void VideoPanel_MouseUp(object sender, MouseEventArgs e)
        {
            ismouseDown = false;
            // The position is read from Control.MousePosition rather than e.Location, converted to
            // panel coordinates.
            Point p = videoPanel.PointToClient(Control.MousePosition);
            Point newpoint = GetTruePoint(new Point(p.X, p.Y - heightReduce));
            SendMouseEvent(BusinessTouchAction.Move, newpoint.X, newpoint.Y);
            SendMouseEvent(BusinessTouchAction.End, newpoint.X, newpoint.Y);
        }

        private void VideoPanel_MouseDown(object sender, MouseEventArgs e)
        {
            ismouseDown = true;
            Point p = videoPanel.PointToClient(Control.MousePosition);
            Point newpoint = GetTruePoint(new Point(p.X, p.Y - heightReduce));
            // Every touch starts with Begin; MouseMove sends Move only while ismouseDown is true.
            SendMouseEvent(BusinessTouchAction.Begin, newpoint.X, newpoint.Y);
            Trace.WriteLine($"点击的点位是 X:{p.X},Y:{p.Y - heightReduce}:\n 转换后点位是:X:{newpoint.X},Y:{newpoint.Y}");
        }

        private void VideoPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (ismouseDown)
            {
                Point p = videoPanel.PointToClient(Control.MousePosition);
                Point newpoint = GetTruePoint(new Point(p.X, p.Y - heightReduce));
                SendMouseEvent(BusinessTouchAction.Move, newpoint.X, newpoint.Y);
            }
        }
        /// <summary>
        /// Maps a panel point into 1920x1080 coordinates by dividing by pixels-per-unit.
        /// Horizontally the form's Width is used, vertically the video panel's Height. For example,
        /// with Width 960 and panel height 540, (480,270) gives scales 0.5 and 0.5, so the result
        /// is (960,540). Fractions are truncated by the int cast.
        /// </summary>
        private Point GetTruePoint(Point point)
        {

            var width = this.Width / 1920d;
            var height = videoPanel.Height / 1080d;
            var x = point.X / width;
            var y = point.Y / height;
            return new Point((int)x, (int)y);
        }
        /// <summary>
        /// Builds a 24-byte packet of five 32-bit fields. Each value's bytes are reversed, which on
        /// a little-endian machine gives big-endian order. Bytes 0-3 stay zero; 4-7 hold the
        /// action; 8-11 and 12-15 each hold the value 1; 16-19 hold x; 20-23 hold y. For example, x
        /// = 960 (0x3C0) fills bytes 16-19 with 00 00 03 C0.
        /// </summary>
        private  void SendMouseEvent(BusinessTouchAction businessTouchAction, int x, int y)
        {
            Trace.WriteLine($"发送鼠标事件：{businessTouchAction},X:{x},y:{y}");
            byte[] touchAction = BitConverter.GetBytes((int)businessTouchAction).Reverse().ToArray();
            byte[] zero = BitConverter.GetBytes(1).Reverse().ToArray();
            byte[] one = BitConverter.GetBytes(1).Reverse().ToArray();
            byte[] point_x = BitConverter.GetBytes(x).Reverse().ToArray();
            byte[] point_y = BitConverter.GetBytes(y).Reverse().ToArray();

           
            byte[] bytes = new byte[24];
            Buffer.BlockCopy(touchAction, 0, bytes, 4, touchAction.Length);
            Buffer.BlockCopy(zero, 0, bytes, 8, zero.Length);
            Buffer.BlockCopy(one, 0, bytes, 12, one.Length);
            Buffer.BlockCopy(point_x, 0, bytes, 16, point_x.Length);
            Buffer.BlockCopy(point_y, 0, bytes, 20, point_y.Length);
            // The packet is only published; whatever subscribes to SmartControlMouseMoveEvent
            // handles the sending.
            WeakReferenceMessenger.Default.Send(new SmartControlMouseMoveEvent() { MoveData=bytes});
           
        }

        /// <summary>
        /// This runs after FormClosing has already stopped and destroyed the decoder.
        /// </summary>
        private void RemoteControlWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unregistering stops later StartMirrorFromWindowPCEvent messages from reaching the
            // closed window.
            WeakReferenceMessenger.Default.Unregister<StartMirrorFromWindowPCEvent>(this);
            WeakReferenceMessenger.Default.Send(new StopSmartControlEvent());
        }
        public void Receive(StartMirrorFromWindowPCEvent message)
        {
            this.Visible = true;
            // The work area in pixels, the units of Left and Width at any display scaling.
            var width = Screen.PrimaryScreen.WorkingArea.Width;
            // Only the horizontal position changes. For example, a working area 1920 wide and a
            // window 800 wide give Left = 560.
            this.Left = (width - this.Width) / 2;
            // The window is made visible before the decoder starts, so the video panel is shown by
            // then.
            SmartControlSDKService.Instance.StartDecoder();
           
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            rootLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            videoPanel = new System.Windows.Forms.Panel();
            topPanel = new System.Windows.Forms.Panel();
            lbName = new System.Windows.Forms.Label();
            btnTopmost = new System.Windows.Forms.Button();
            btnMinize = new System.Windows.Forms.Button();
            btnNormalMax = new System.Windows.Forms.Button();
            btnClose = new System.Windows.Forms.Button();
            toolTip = new System.Windows.Forms.ToolTip(components);
            rootLayoutPanel.SuspendLayout();
            topPanel.SuspendLayout();
            SuspendLayout();
            // 
            // rootLayoutPanel
            // 
            rootLayoutPanel.ColumnCount = 1;
            rootLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            rootLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            rootLayoutPanel.Controls.Add(videoPanel, 0, 1);
            rootLayoutPanel.Controls.Add(topPanel, 0, 0);
            rootLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            rootLayoutPanel.Location = new System.Drawing.Point(0, 0);
            rootLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            rootLayoutPanel.Name = "rootLayoutPanel";
            rootLayoutPanel.RowCount = 2;
            rootLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            rootLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            rootLayoutPanel.Size = new System.Drawing.Size(800, 450);
            rootLayoutPanel.TabIndex = 0;
            // 
            // videoPanel
            // 
            videoPanel.BackColor = System.Drawing.Color.White;
            videoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            videoPanel.Location = new System.Drawing.Point(0, 40);
            videoPanel.Margin = new System.Windows.Forms.Padding(0);
            videoPanel.Name = "videoPanel";
            videoPanel.Size = new System.Drawing.Size(800, 410);
            videoPanel.TabIndex = 0;
            // 
            // topPanel
            // 
            topPanel.BackColor = System.Drawing.Color.White;
            topPanel.Controls.Add(lbName);
            topPanel.Controls.Add(btnTopmost);
            topPanel.Controls.Add(btnMinize);
            topPanel.Controls.Add(btnNormalMax);
            topPanel.Controls.Add(btnClose);
            topPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            topPanel.Location = new System.Drawing.Point(0, 0);
            topPanel.Margin = new System.Windows.Forms.Padding(0);
            topPanel.Name = "topPanel";
            topPanel.Size = new System.Drawing.Size(800, 40);
            topPanel.TabIndex = 1;
            // 
            // lbName
            // 
            lbName.AutoSize = true;
            lbName.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            lbName.Location = new System.Drawing.Point(12, 5);
            lbName.Name = "lbName";
            lbName.Size = new System.Drawing.Size(69, 27);
            lbName.TabIndex = 4;
            lbName.Text = "label1";
            // 
            // btnTopmost
            // 
            btnTopmost.BackColor = System.Drawing.Color.White;
            btnTopmost.BackgroundImage = ValvaTo.Properties.Resources.buttonTopmosted;
            btnTopmost.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnTopmost.Dock = System.Windows.Forms.DockStyle.Right;
            btnTopmost.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            btnTopmost.FlatAppearance.BorderSize = 0;
            btnTopmost.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            btnTopmost.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            btnTopmost.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnTopmost.Location = new System.Drawing.Point(650, 0);
            btnTopmost.Name = "btnTopmost";
            btnTopmost.Size = new System.Drawing.Size(35, 40);
            btnTopmost.TabIndex = 3;
            btnTopmost.UseVisualStyleBackColor = false;
            // 
            // btnMinize
            // 
            btnMinize.BackColor = System.Drawing.Color.White;
            btnMinize.BackgroundImage = ValvaTo.Properties.Resources.windowMin;
            btnMinize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnMinize.Dock = System.Windows.Forms.DockStyle.Right;
            btnMinize.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            btnMinize.FlatAppearance.BorderSize = 0;
            btnMinize.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            btnMinize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            btnMinize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnMinize.Location = new System.Drawing.Point(685, 0);
            btnMinize.Name = "btnMinize";
            btnMinize.Size = new System.Drawing.Size(40, 40);
            btnMinize.TabIndex = 1;
            btnMinize.UseVisualStyleBackColor = false;
            // 
            // btnNormalMax
            // 
            btnNormalMax.BackColor = System.Drawing.Color.White;
            btnNormalMax.BackgroundImage = ValvaTo.Properties.Resources.windowMax;
            btnNormalMax.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnNormalMax.Dock = System.Windows.Forms.DockStyle.Right;
            btnNormalMax.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            btnNormalMax.FlatAppearance.BorderSize = 0;
            btnNormalMax.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            btnNormalMax.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            btnNormalMax.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnNormalMax.Location = new System.Drawing.Point(725, 0);
            btnNormalMax.Name = "btnNormalMax";
            btnNormalMax.Size = new System.Drawing.Size(35, 40);
            btnNormalMax.TabIndex = 2;
            btnNormalMax.UseVisualStyleBackColor = false;
            // 
            // btnClose
            // 
            btnClose.BackColor = System.Drawing.Color.White;
            btnClose.BackgroundImage = ValvaTo.Properties.Resources.windowClose;
            btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnClose.Dock = System.Windows.Forms.DockStyle.Right;
            btnClose.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnClose.Location = new System.Drawing.Point(760, 0);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(40, 40);
            btnClose.TabIndex = 0;
            btnClose.UseVisualStyleBackColor = false;
            // 
            // toolTip
            // 
            toolTip.BackColor = System.Drawing.Color.White;
            // 
            // SmartControlWindow
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 450);
            Controls.Add(rootLayoutPanel);
            Name = "SmartControlWindow";
            Text = "SmartControlWindow";
            rootLayoutPanel.ResumeLayout(false);
            topPanel.ResumeLayout(false);
            topPanel.PerformLayout();
            ResumeLayout(false);

        }

        #endregion
    }
    /// <summary>
    /// A panel that draws its own white rounded-corner background.
    /// </summary>
    public class SPanel : Panel

    {
        /// <summary>
        /// Fills an outer rounded area inset by 10 pixels, then an inner one inset by 12 pixels
        /// with an outline, then fills the inner area's lower half. For example, with Width 200 and
        /// Height 164 the inner area starts at (12,12) and is 156x100, and the lower half starts at
        /// y = 62 with height 50. Every shape passes 10 as its last argument.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)

        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.FillRoundedRectangle(new SolidBrush(Color.White), 10, 10, Width - 40, Height - 60, 10);
            SolidBrush b = new SolidBrush(Color.White);

            //自绘图片圆角
            g.FillRoundedRectangle(b, 12, 12, Width - 44, Height - 64, 10);
            // ControlPaint.Light with a factor of 0 leaves white unchanged, so the outline is
            // white.
            g.DrawRoundedRectangle(new Pen(ControlPaint.Light(Color.White, 0f)), 12, 12, Width - 44, Height - 64, 10);

            //自绘TextBox背景
            g.FillRoundedRectangle(new SolidBrush(Color.White), 12, 12 + (Height - 64) / 2, Width - 44, (Height - 64) / 2, 10);
        }
    }
}
