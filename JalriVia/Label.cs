/*
 * Draws a string with a font, color, alignment and rotation angle, optionally over a background
 * box from a Style. Draw(g) anchors the text at Position, rotates it about that point and aligns
 * it through a StringFormat that the alignment setters keep in sync. Draw(g, rect) instead rotates
 * about the rectangle's center and always centers the text in it. GetWidth and GetHeight report
 * the measured text size after rotation, for callers that lay out space before drawing. The label
 * holds a font and a StringFormat that Dispose frees, and both draw methods restore the Graphics
 * transform they change.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalriVia
{
	/// <summary>
	/// Summary description for Label.
	/// </summary>
	public class Label : IDisposable
	{
		/// <summary>
		/// Comes from the style, is a default 8-point sans serif font, or is a clone set through
		/// Font.
		/// </summary>
		private Font _font;
		private Color _color;
		private HorizontalAlign _horizontalAlign;
		private VerticalAlign _verticalAlign;
		/// <summary>
		/// In degrees, applied with GDI+ rotation, so positive values turn clockwise on screen.
		/// </summary>
		private float _angle;
		/// <summary>
		/// Anchor for Draw(g): both the rotation origin and the alignment point of the text.
		/// </summary>
		private PointF _position = new Point(0, 0);
		/// <summary>
		/// Holds the alignment mapped by the HorizontalAlign and VerticalAlign setters; only
		/// Draw(g) uses it.
		/// </summary>
		private StringFormat _stringFormat;
		private string _label;
		/// <summary>
		/// Optional; when set, it gives the initial font and color and a background box in both
		/// draw methods.
		/// </summary>
		private Style _style;

		public Label() : this(null)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public Label(string label)
			: this(label, HorizontalAlign.Center, VerticalAlign.Middle)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public Label(Style style, string label)
			: this(style, label, HorizontalAlign.Center, VerticalAlign.Middle)
		{
		}

		public Label(string label, HorizontalAlign horizontalAlign, VerticalAlign verticalAlign)
			: this(null, label, horizontalAlign, verticalAlign)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public Label(Style style, string label, HorizontalAlign horizontalAlign, VerticalAlign verticalAlign)
		{
			// Every other constructor ends here, with Center and Middle as the default alignment.
			_style = style;
			_label = label;
			if(_style != null)
			{
				_font = style.Font;
				_color = style.FontColor;
			}
			else
			{
				_font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
				_color = Color.Black;
			}
			
			_stringFormat = new StringFormat();
			// The setters also map the alignment onto the StringFormat that Draw(g) uses.
			HorizontalAlign = horizontalAlign;
			VerticalAlign = verticalAlign;
		}

		/// <summary>
		/// Draws the Label.
		/// </summary>
		public void Draw(Graphics g)
		{
			// The caller's transform is saved so that the translate and rotate below do not leak
			// out of this call.
			Matrix save = g.Transform;

			// Move to the point of rotation.
			g.TranslateTransform(_position.X,
				_position.Y);
			// Prepend applies the rotation in the translated space, so the text turns about
			// _position instead of about the page origin.
			g.RotateTransform(_angle, MatrixOrder.Prepend);

			if(_style != null)
			{
				// The box is the measured text plus a 1-pixel margin, shifted to match how
				// DrawString aligns to the point (0,0). For example, 60×14 text centered both ways
				// gives (-1,-1,62,16) offset by (-30,-7), so the box starts at (-31,-8).
				SizeF size = g.MeasureString(_label, _font);
				Rectangle rect = new Rectangle(-1, -1, (int)size.Width + 2, (int)size.Height + 2);

				switch(this._stringFormat.Alignment)
				{
					case StringAlignment.Center:
						rect.Offset(-(int)size.Width / 2, 0);
						break;
					
					case StringAlignment.Far:
						rect.Offset(-(int)size.Width, 0);
						break;
				}

				switch(this._stringFormat.LineAlignment)
				{
					case StringAlignment.Center:
						rect.Offset(0, -(int)size.Height / 2);
						break;
					
					case StringAlignment.Far:
						rect.Offset(0, -(int)size.Height);
						break;
				}

				_style.DrawRect(g, rect);
			}

			Brush brush = new SolidBrush(_color);
			try
			{
				// Drawn at the local origin, which the transform has moved to the rotated
				// _position.
				g.DrawString(_label, _font, brush, 0, 0, _stringFormat);
			}
			finally
			{
				brush.Dispose();
			}

			// Reset.
			g.Transform = save;
		}

		/// <summary>
		/// Draws the Label.
		/// </summary>
		public void Draw(Graphics g, Rectangle rect)
		{
			Matrix save = g.Transform;

			Rectangle newRect;
			// With no rotation the text is drawn straight into the given rectangle.
			if(Math.Abs(_angle) > Double.Epsilon)
			{
				int rectWidth = rect.Width / 2;
				int rectHeight = rect.Height / 2;

				int centerX = rect.Left + rectWidth;
				int centerY = rect.Top + rectHeight;

				// Rotating the half extents by the negated angle gives a rectangle that covers
				// rect once it is turned back. For example, a 40×200 rect at 270 degrees gives
				// half extents 100 and 20, so newRect is 200×40 around the same center.
				float theta = (float)(-_angle * Math.PI / 180);

				int newX = Math.Abs((int)(rectWidth * Math.Cos(theta) - rectHeight * Math.Sin(theta)));
				int newY = Math.Abs((int)(rectWidth * Math.Sin(theta) + rectHeight * Math.Cos(theta)));

				newRect = new Rectangle(centerX, centerY, newX * 2, newY * 2);
				newRect.Offset(-newX, -newY);

				Matrix rotate = g.Transform;
				// The rotation is prepended about the rectangle's center, so it acts within the
				// caller's current coordinate space.
				rotate.RotateAt(_angle, new PointF(centerX, centerY), MatrixOrder.Prepend);
				g.Transform = rotate;
			}
			else
			{
				newRect = rect;
			}

			// This overload uses its own centered format, so the alignment properties do not
			// affect it.
			using(StringFormat stringFormat = new StringFormat())
			{
				stringFormat.LineAlignment = StringAlignment.Center;
				stringFormat.Alignment = StringAlignment.Center;

				if(_style != null)
					_style.DrawRect(g, newRect);

				using(Brush brush = new SolidBrush(_color))
				{
					g.DrawString(_label, _font, brush, newRect, stringFormat);
				}
			}


			// Reset.
			g.Transform = save;
		}

		/// <summary>
		/// Width of the measured text after rotation, truncated to an int. For example, 60×14 text
		/// gives 60 at 0 degrees and 14 at 90 degrees.
		/// </summary>
		public int GetWidth(Graphics g)
		{
			SizeF size = g.MeasureString(_label, _font);

			// Find the rotated size.
			float theta = (float)(_angle * Math.PI / 180);

			float newX = Math.Abs((float)(size.Width * Math.Cos(theta) - size.Height * Math.Sin(theta)));

			return (int)newX;
		}

		/// <summary>
		/// Height after rotation, |w·sin + h·cos|, so the same 60×14 text gives 60 at 90 degrees.
		/// </summary>
		public int GetHeight(Graphics g)
		{
			SizeF size = g.MeasureString(_label, _font);

			// Find the rotated size.
			float theta = (float)(_angle * Math.PI / 180);

			float newY = Math.Abs((float)(size.Width * Math.Sin(theta) + size.Height * Math.Cos(theta)));

			return (int)newY;
		}

		/// <summary>
		/// The label must not be drawn or measured after this call.
		/// </summary>
		public void Dispose()
		{
			_font.Dispose();
			_stringFormat.Dispose();
		}

		#region Properties

        public Color Color
		{
			get { return _color; }
			set { _color = value; }
		}

		public Font Font
		{
			get { return _font; }
			// The font is cloned, so the label owns its copy and Dispose does not free the
			// caller's font. The default font of a label without a style is freed here.
			set { if(_style == null) _font.Dispose(); _font = (Font)value.Clone(); }
		}

		public VerticalAlign VerticalAlign
		{
			get { return _verticalAlign; }
			set 
			{
				_verticalAlign = value;

				// Keeps the StringFormat line alignment in step with the stored value: Bottom maps
				// to Far, Middle to Center and Top to Near.
				switch(_verticalAlign)
				{
					case VerticalAlign.Bottom:
						_stringFormat.LineAlignment = StringAlignment.Far;
						break;
					
					case VerticalAlign.Middle:
						_stringFormat.LineAlignment = StringAlignment.Center;
						break;
					
					case VerticalAlign.Top:
						_stringFormat.LineAlignment = StringAlignment.Near;
						break;
				}
			}
		}

		public HorizontalAlign HorizontalAlign
		{
			get { return _horizontalAlign; }
			set 
			{
				_horizontalAlign = value;

				// Left maps to Near, Center to Center and Right to Far, which decides how Draw(g)
				// aligns the text to Position.
				switch(_horizontalAlign)
				{
					case HorizontalAlign.Left:
						_stringFormat.Alignment = StringAlignment.Near;
						break;
					
					case HorizontalAlign.Center:
						_stringFormat.Alignment = StringAlignment.Center;
						break;
					
					case HorizontalAlign.Right:
						_stringFormat.Alignment = StringAlignment.Far;
						break;
				}
			}
		}

		public PointF Position
		{
			get { return _position; }
			set { _position = value; }
		}

		public float Angle
		{
			get { return _angle; }
			set { _angle = value; }
		}

		#endregion
	}
}
