/*
 * Clips a WinForms PictureBox to an ellipse that fills its bounds. The Circle flag and the private
 * CircleSize together set the clipping Region. Each bounds change with positive width and height
 * stores the new size, which re-runs the Circle setter and rebuilds the ellipse, so the shape
 * follows the control as it is resized.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ValvaTo.View.CastDesktop
{
    /// <summary>
    /// 可把图片剪裁成椭圆
    /// </summary>
    public class CirclePictureBox : PictureBox
    {
        private System.ComponentModel.IContainer components = null;

        public CirclePictureBox()
        {
            // This runs before any bounds exist, so the first ellipse uses the 50×50 default until
            // SetBoundsCore supplies the real size.
            Circle = true;
            InitializeComponent();
        }
        private bool _circle = false;
        private Size _circleSize = new Size(50, 50);
        /// <summary>
        ///  获取或设置按钮椭圆效果。
        /// </summary>
        [Description(" 获取或设置按钮椭圆效果。"), DefaultValue(true)]
        public bool Circle
        {
            get { return _circle; }
            set
            {
                // True rebuilds the elliptical Region; false takes it away, back to a rectangle.
                if (value) //设置为椭圆形按钮
                {
                    GraphicsPath gp = new GraphicsPath();
                    // The ellipse is inscribed in the stored size; for example, an 80×40 control
                    // gets an ellipse 80 wide and 40 tall, and pixels outside the Region are
                    // neither painted nor hit-tested.
                    gp.AddEllipse(0, 0, _circleSize.Width, _circleSize.Height);
                    this.Region = new Region(gp);
                    this.BorderStyle = BorderStyle.None;
                    this.Invalidate();
                }
                else
                {
                    this.Region = null;
                }
                _circle = value;
            }
        }
        /// <summary>
        /// 圆形的大小
        /// </summary>
        [Description(" 圆形的大小")]
        private Size CircleSize
        {
            get { return _circleSize; }
            set
            {
                _circleSize = value;
                // The shape is rebuilt at the new size, as it was set.
                Circle = _circle;
            }
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        } 
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // A zero or negative width or height is skipped, so the last valid ellipse is kept.
            if (width > 0 && height > 0)
                this.CircleSize = new System.Drawing.Size(width, height);
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
