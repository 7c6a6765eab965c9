/*
 * Describes how a rectangle is painted: its border line, and a background fill that is solid,
 * hatched, image-textured, a linear gradient or a centred bell-shaped gradient. The public
 * properties feed private fields that CreatePen and CreateBrush read each time they are called, so
 * a change takes effect on the next draw. DrawRect fills first and then outlines, so the border
 * lies on top of the fill. Setting Image or ImageUri also switches Type, while the copy
 * constructor copies fields directly without going through those setters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Net;
using System.IO;
using System.Windows.Forms;

namespace JalriVia
{
	public class FillStyle : ICloneable
	{
		/// <summary>
		/// Gets the hash code associated with this object
		/// </summary>
		/// <returns>The hash code for the object</returns>
		public override int GetHashCode()
		{
			// Each field's hash is OR-ed into the result, and a null image adds 0.
			int result = 0;
            result |= _lineColor.GetHashCode();
			result |= _lineWidth.GetHashCode();
            result |= _fillColor.GetHashCode();
            result |= _fillColorAlt.GetHashCode();
            result |= _lineStartCap.GetHashCode();
            result |= _lineEndCap.GetHashCode();
            result |= _lineDashStyle.GetHashCode();
            result |= _hatchStyle.GetHashCode();
            result |= (_image != null ? _image.GetHashCode() : 0);
            result |= _type.GetHashCode();

			return result;
		}

		/// <summary>
		/// Supports cloning, which creates a new instance of a class 
		/// with the same value as an existing instance.
		/// </summary>
		public object Clone()
		{
			// The copy constructor copies the Image reference, so the clone and the source share
			// one Image object.
			return new FillStyle(this);
		}

		/// <summary>
		/// Selects which kind of brush CreateBrush builds.
		/// </summary>
		public enum FillType
		{
			None,
			Solid,
			Image,
			Hatch,
			GradientHorizontal,
			GradientVertical,
			GradientForwardDiagonal,
			GradientBackwardDiagonal,
            InnerFillVertical,
            InnerFillHorizontal
		}

		private Color _fillColor;
        /// <summary>
        /// Second colour, used as the hatch background and as the other end of every gradient.
        /// </summary>
        private Color _fillColorAlt;
		private FillType _type;
        private HatchStyle _hatchStyle;
        private Color _lineColor;
        private float _lineWidth;
        private DashStyle _lineDashStyle;
        private LineCap _lineStartCap;
        private LineCap _lineEndCap;
        private Image _image;
        private WrapMode _imageWrapMode;


		/// <summary>
		/// The defaults here match the DefaultValue attributes on the properties below.
		/// </summary>
		internal FillStyle()
			: this(Color.Black, 1, Color.White, Color.Gray)
		{}

        /// <summary>
        /// Unlike the parameterless constructor, the alternate colour here is Black, not Gray.
        /// </summary>
        internal FillStyle(Color lineColor, Color fillColor)
            : this(lineColor, 1, fillColor, Color.Black)
        { }

		/// <summary>
		/// Type is assigned last, so the object always ends as Solid, whatever the earlier Image
		/// assignment did to Type.
		/// </summary>
		internal FillStyle(Color lineColor, float lineWidth, Color fillColor, Color fillColorAlt)
		{
            this.LineColor = lineColor;
            this.LineWidth = lineWidth;
			this.FillColor = fillColor;
			this.FillColorAlternate = fillColorAlt;
            this.LineStartCap = LineCap.Flat;
            this.LineEndCap = LineCap.Flat;
            this.LineDashStyle = DashStyle.Solid;
            this.HatchStyle = HatchStyle.DiagonalCross;
            this.Image = null;
            this.ImageWrapMode = WrapMode.Tile;
            this.Type = FillType.Solid;
		}

		/// <summary>
		/// Fields are copied directly, bypassing the Image setter, so Type is copied exactly as it
		/// is, including Image.
		/// </summary>
		internal FillStyle(FillStyle other)
		{
            _lineColor = other._lineColor;
            _lineWidth = other._lineWidth;
			_fillColor = other._fillColor;
			_fillColorAlt = other._fillColorAlt;
            _lineStartCap = other._lineStartCap;
            _lineEndCap = other._lineEndCap;
            _lineDashStyle = other._lineDashStyle;
            _hatchStyle = other._hatchStyle;
            _image = other._image;
            _imageWrapMode = other._imageWrapMode;
            _type = other._type;
		}


		internal void DrawRect(Graphics g, Rectangle rect)
		{
			DrawBackground(g, rect);
			DrawBorder(g, rect);
		}

		internal void DrawBackground(Graphics g, Rectangle rect)
		{
			// None paints no background at all, so CreateBrush's transparent brush for None is
			// never built on this path.
			if (Type != FillType.None)
			{
				using (Brush brush = CreateBrush(g, rect))	g.FillRectangle(brush, rect); 
			}
		}

		internal void DrawBorder(Graphics g, Rectangle rect)
		{
			// DrawRectangle covers one pixel more than the given width and height, so subtracting
			// 1 keeps the outline inside rect: for a 10x10 rect, the pen runs from x=0 to x=9.
			using (Pen pen = CreatePen(g)) g.DrawRectangle(pen, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
		}

		internal Pen CreatePen(Graphics graphics)
		{
            return CreatePen(graphics, _lineColor);
		}

        internal Pen CreatePen(Graphics graphics, Color col)
        {
            // The colour is mapped to the nearest one the graphics device can show.
            Pen pen = new Pen(graphics.GetNearestColor(col), this._lineWidth);
            pen.StartCap = _lineStartCap;
            pen.EndCap = _lineEndCap;
            pen.DashStyle = _lineDashStyle;
            return pen;
        }

		internal Brush CreateBrush(Graphics g, Rectangle rect)
		{
			// Both colours are mapped to the device first, so every brush kind uses the same
			// adjusted pair.
			Color fgCol = g.GetNearestColor(_fillColor); 
			Color bgCol = g.GetNearestColor(_fillColorAlt);
			switch (_type)
			{
				case FillType.None:
					return new SolidBrush(Color.FromArgb(0, 0, 0, 0));
				case FillType.Hatch:
                    return new HatchBrush(_hatchStyle, fgCol, bgCol);
				case FillType.Image:
                    // The TextureBrush tiles or flips the image according to ImageWrapMode.
                    return new TextureBrush(_image, this.ImageWrapMode);
				case FillType.GradientHorizontal:
					return new LinearGradientBrush(rect, fgCol, bgCol, LinearGradientMode.Horizontal);
				case FillType.GradientVertical:
					return new LinearGradientBrush(rect, fgCol, bgCol, LinearGradientMode.Vertical);
				case FillType.GradientForwardDiagonal:
					return new LinearGradientBrush(rect, fgCol, bgCol, LinearGradientMode.ForwardDiagonal);
				case FillType.GradientBackwardDiagonal:
					return new LinearGradientBrush(rect, fgCol, bgCol, LinearGradientMode.BackwardDiagonal);
                // At 0 degrees the colour changes along x, and SetSigmaBellShape(.5f, 1) peaks
                // fgCol at the horizontal centre, fading to bgCol at the left and right edges,
                // giving a vertical stripe.
                case FillType.InnerFillVertical:
                    {
                        LinearGradientBrush lgb = new LinearGradientBrush(rect, bgCol, fgCol, 0F, false);
                        lgb.SetSigmaBellShape(.5f, 1);
                        return lgb;
                    }
                case FillType.InnerFillHorizontal:
                    {
                        // At 90 degrees the same bell runs along y, so fgCol peaks at mid-height,
                        // giving a horizontal band.
                        LinearGradientBrush lgb = new LinearGradientBrush(rect, bgCol, fgCol, 90F, false);
                        lgb.SetSigmaBellShape(.5f, 1);
                        return lgb;
                    }
                    

				default:
					// Solid has no case of its own and lands here, painting FillColor.
					return new SolidBrush(fgCol);
			}
		}

		[Category("Appearance"), NotifyParentProperty(true), DefaultValue(null)]
		public Image Image
		{
			get { return _image; }
			// Assigning an image switches Type to FillType.Image; clearing it leaves Image for Solid.
			set { 
				_image = value;
				// setting the Image, sets the type to Image
				if (value != null) Type = FillType.Image;
				else if (Type == FillType.Image) Type = FillType.Solid;
			}
		}

		[Category("Appearance"), NotifyParentProperty(true), DefaultValue(null)]
		public Uri ImageUri
		{
			// There is no getter, so ImageUri is write-only. The value must not be null, since
			// IsFile is read from it. A file URI is loaded from its local path, and any other URI
			// is downloaded as bytes first. Both paths go through the Image setter, so Type
			// becomes Image.
			set
			{
				if (value.IsFile) Image = new Bitmap(value.LocalPath);
				else
				{
					// The download is held in memory, which the bitmap keeps reading from.
					using (WebClient client = new WebClient())
						Image = new Bitmap(new MemoryStream(client.DownloadData(value.AbsoluteUri)));
				}
			}
		}

        [Category("Appearance"), NotifyParentProperty(true), DefaultValue(typeof(WrapMode), "Tile")]
		public WrapMode ImageWrapMode
		{
            get { return _imageWrapMode; }
            set { _imageWrapMode = value;}
		}

		[Category("Appearance"), NotifyParentProperty(true), DefaultValue(typeof(Color), "White")]
		public Color FillColor
		{
            get { return _fillColor;}
			set { _fillColor = value; }
		}

		[Category("Appearance"), NotifyParentProperty(true), DefaultValue(typeof(Color), "Gray")]
		public Color FillColorAlternate
		{
            get { return _fillColorAlt;}
			set { _fillColorAlt = value; }
		}


        [Category("Appearance"), NotifyParentProperty(true), DefaultValue(typeof(HatchStyle), "DiagonalCross")]
        public HatchStyle HatchStyle
		{
            get { return _hatchStyle; }
            set { _hatchStyle = value; }
		}


        [Category("Appearance"), NotifyParentProperty(true), DefaultValue(1.0f)]
		public float LineWidth
		{
            get { return _lineWidth; }
            set { _lineWidth = value; }
		}

        /// <summary>
        /// Type can be set to Image without an image, and Image can be set while Type is changed
        /// later, so Type alone decides the brush.
        /// </summary>
        [Category("Appearance"), NotifyParentProperty(true), DefaultValue(FillStyle.FillType.Solid)]
		public FillType Type
		{
			get { return _type; }
			set { _type = value; }
		}

        [Category("Appearance"), NotifyParentProperty(true), DefaultValue(typeof(Color), "Black")]
        public Color LineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; }
        }

        [Category("Appearance"), NotifyParentProperty(true), DefaultValue(typeof(DashStyle), "Solid")]
        public DashStyle LineDashStyle
        {
            get { return _lineDashStyle; }
            set { _lineDashStyle = value; }
        }


        [Category("Appearance"), NotifyParentProperty(true), DefaultValue(typeof(LineCap), "Flat")]
        public LineCap LineStartCap
        {
            get { return _lineStartCap; }
            set { _lineStartCap = value; }
        }

        [Category("Appearance"), NotifyParentProperty(true), DefaultValue(typeof(LineCap), "Flat")]
        public LineCap LineEndCap
        {
            get { return _lineEndCap; }
            set { _lineEndCap = value; }
        }




    }//end class FillStyle
}
