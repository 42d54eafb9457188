/*
 * Provides a see-through overlay control and a helper that lays it over another control.
 * MyOpaqueLayer fills its whole area with its back color at a set alpha and can center a loading
 * picture on itself. OpaqueCommand keeps a single layer per instance. The first ShowOpaqueLayer
 * call creates the layer, adds it to the given control, docks it to fill and brings it to the
 * front. Later calls only re-enable and show that same layer, ignoring the control and arguments
 * passed. HideOpaqueLayer hides and disables the layer but leaves it in place.
 */
using System;
using System.Windows.Forms;


namespace BrareLia.BizLogic
{
    /// <summary>
    /// 灰影层
    /// </summary>
    /// 
    [System.Drawing.ToolboxBitmap(typeof(BrareLia.BizLogic.MyOpaqueLayer))]
    public class MyOpaqueLayer : Control
    {
        /// <summary>
        /// When true, OnPaint blends BackColor with _alpha; when false, it paints BackColor as it
        /// stands.
        /// </summary>
        private bool _transparentBG = true;
        /// <summary>
        /// Used as the alpha in Color.FromArgb, which only accepts 0 to 255; 125 covers about half.
        /// </summary>
        private int _alpha = 125;
        private System.ComponentModel.Container components = new System.ComponentModel.Container();

        /// <summary>
        /// The default overlay uses alpha 125 and shows the loading picture.
        /// </summary>
        public MyOpaqueLayer() : this(125, true)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Alpha">透明度</param>
        /// <param name="IsShowLoadingImage">是否显示进度图片</param>
        public MyOpaqueLayer(int Alpha, bool IsShowLoadingImage)
        {
            // With Opaque set, the background is not erased first, so OnPaint alone decides what
            // covers the area.
            SetStyle(ControlStyles.Opaque, true);  //绘制的控件背景是一个不透明的矩形区域
            CreateControl();  //制作控件能被创建，执行以系统消息为参数的消息处理程序
            _alpha = Alpha;
            if (IsShowLoadingImage)
            {
                //添加进度图片
                PictureBox pb = new PictureBox();
                pb.BackColor = System.Drawing.Color.White;
                pb.Image = BrareLia.Properties.Resources.loading;
                pb.Name = "pictureBox_Loading";
                pb.Size = new System.Drawing.Size(100, 100);
                pb.SizeMode = PictureBoxSizeMode.AutoSize;
                // The position is worked out from the layer's size at construction, before
                // ShowOpaqueLayer docks it; for a 400x300 layer and a 100x100 picture it would be
                // (150, 100).
                System.Drawing.Point p = new System.Drawing.Point(Location.X + (Width - pb.Width) / 2, Location.Y + (Height - pb.Height) / 2);
                pb.Location = p;
                pb.Anchor = AnchorStyles.None;
                Controls.Add(pb);
            }
        }

        //清除创建的所有资源
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //到达窗口客户区绘画，绘制灰影
        protected override void OnPaint(PaintEventArgs e)
        {
            System.Drawing.Pen gpenc;
            System.Drawing.SolidBrush gbsh;
            if (_transparentBG)
            {
                // Keeps BackColor's red, green and blue and replaces only its alpha.
                System.Drawing.Color cl = System.Drawing.Color.FromArgb(_alpha, BackColor);
                gpenc = new System.Drawing.Pen(cl, 0);
                gbsh = new System.Drawing.SolidBrush(cl);
            }
            else
            {
                gpenc = new System.Drawing.Pen(BackColor, 0);
                gbsh = new System.Drawing.SolidBrush(BackColor);
            }
            // Paint event handlers run here, before the fill, so anything they draw ends up under
            // the overlay color.
            base.OnPaint(e);
            float gHeight, gWidth;
            gWidth = Size.Width;
            gHeight = Size.Height;
            e.Graphics.DrawRectangle(gpenc, 0F, 0F, gWidth, gHeight);
            e.Graphics.FillRectangle(gbsh, 0F, 0F, gWidth, gHeight);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Works together with the Opaque style so that whatever lies beneath the layer
                // shows through the alpha fill instead of being painted over.
                cp.ExStyle |= 0x00000020;  //设置透明方式
                return cp;
            }
        }

        //透明设置
        [System.ComponentModel.Category("MyOpaqueLayer"), System.ComponentModel.Description("是否使用透明,默认为True")]
        public bool TransparentBG
        {
            get { return _transparentBG; }
            set
            {
                _transparentBG = value;
                // Invalidate forces a repaint so the new setting shows at once.
                Invalidate();
            }
        }

        [System.ComponentModel.Category("MyOpaqueLayer"), System.ComponentModel.Description("设置透明度")]
        public int Alpha
        {
            get { return _alpha; }
            set
            {
                _alpha = value;
                // Invalidate forces a repaint so the new alpha shows at once.
                Invalidate();
            }
        }
    }

    public class OpaqueCommand
    {
        private MyOpaqueLayer m_OpaqueLayer = null;

        /// <summary>
        /// 显示灰影层
        /// </summary>
        /// <param name="control">指定控件</param>
        /// <param name="alpha">透明度</param>
        /// <param name="isShowLoadingImage">true 显示进度图片 false 不显示进度图片</param>
        public void ShowOpaqueLayer( Control control,int alpha,bool isShowLoadingImage)
        {
            try
            {
                // The layer is built and attached only on the first call; later calls reuse it on
                // its first parent.
                if (m_OpaqueLayer == null)
                {
                    m_OpaqueLayer = new MyOpaqueLayer(alpha, isShowLoadingImage);  //构造灰影层对象
                    control.Controls.Add(m_OpaqueLayer); //不同控件作为外观容器，以托管M_OpaqueLayer
                    m_OpaqueLayer.Dock = DockStyle.Fill; //MyOpaqueLayer充满指定控件
                    m_OpaqueLayer.BringToFront();  //指定控件提到当前焦点位置
                }
                m_OpaqueLayer.Enabled = true;  //MyOpaqueLayer启用
                m_OpaqueLayer.Visible = true;  //MyOpaqueLayer绘制成功
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the overlay may simply not appear.
                LogWrapper.Exception(ex);
            }

        }

        /// <summary>
        /// 隐藏灰色透明遮罩
        /// </summary>
        public void HideOpaqueLayer()
        {
            try
            {
                // The layer is only hidden, not removed or disposed, so the next ShowOpaqueLayer
                // call reuses it.
                if (m_OpaqueLayer != null)
                {
                    m_OpaqueLayer.Visible = false;
                    m_OpaqueLayer.Enabled = false;
                }
            }
            catch (Exception e) { }
        }

    }
}
