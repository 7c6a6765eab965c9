/*
 * Describes how a chart element is drawn (fill, line, image and font) and creates the GDI+ brushes
 * and pens for it. Each property has a flag recording whether it was set locally. A getter returns
 * the local value when its flag is set or there is no parent, and otherwise asks the parent, so a
 * chain of styles resolves property by property. Reset clears every flag and restores built-in
 * defaults; ApplyThemeFromXmlNode begins with it. The drawing helpers read through the properties,
 * so they use inherited values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Xml;

namespace JalriVia
{
	/// <summary>
	/// Stylesheet describes the appearance for elements withing the chartEngine.
	/// Styles by default are infinetly inheritable in that each series inherits the style from the chartEngine.
	/// And a datapoint inherits the style from the series to wich it belongs.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Style
	{
		public enum FillType {	None,
								Solid,
								Image,
								Hatch,
								GradientHorizontal,
								GradientVertical,
								GradientForwardDiagonal,
								GradientBackwardDiagonal,
								InnerFillVertical, 		// Gradient fill looks like a cylinder
								InnerFillHorizontal,
								InnerFill}				// Gradient fill to center
		/// <summary>
		/// There is one flag per overridable property: a set flag stops the getter from asking the
		/// parent, and only Reset clears these flags.
		/// </summary>
		private bool			_hasFillColor;
		private bool			_hasFillColorAlt;
		private bool			_hasType;
		private bool			_hasHatchStyle;
		private bool			_hasLineColor;
		private bool			_hasLineWidth;
		private bool			_hasLineDashStyle;
		private bool			_hasLineStartCap;
		private bool			_hasLineEndCap;
		private bool			_hasImage;
		private bool			_hasImageWrapMode;
		private bool			_hasFont;
		private bool			_hasFontColour;

		private Color				_fillColor;
		private Color				_fillColorAlt;
		private FillType			_type;
		private HatchStyle			_hatchStyle;
		
		private Color				_lineColor	;
		private float				_lineWidth;
		private DashStyle			_lineDashStyle;
		private LineCap				_lineStartCap;
		private LineCap				_lineEndCap;
		private Image				_image;
		private WrapMode			_imageWrapMode;

		private Font				_font;
		private Color				_fontColour;
		
		//All attributes should nav up the hierarchy if thier virgin.
		private Style _parent = null;

		internal Style() { Reset();}
		/// <summary>
		/// Reset runs once through this() and again here with the same result; all flags are
		/// cleared before the parent is linked.
		/// </summary>
		internal Style(Style parent) : this() { Reset(); _parent = parent; }

		internal Style(Style parent, Color lineColor, Color fillColor) : this()
		{
			_parent = parent;
			// Reset touches only flags and values, so the parent link survives, and the setters
			// below mark just the given properties as local.
			Reset();
			LineColor = lineColor;
			FillColor = fillColor;
		}

		internal Style(Style parent, Color lineColor, float lineWidth, Color fillColor, Color fillColorAlt) : this()
		{
			_parent = parent;
			Reset();
			LineColor = lineColor;
			LineWidth = lineWidth;
			FillColor = fillColor;
			FillColorAlternate = fillColorAlt;
		}

		void Reset()
		{
			_hasFillColor			= false;
			_hasFillColorAlt		= false;
			_hasType				= false;
			_hasHatchStyle			= false;
			_hasLineColor			= false;
			_hasLineWidth			= false;
			_hasLineDashStyle		= false;
			_hasLineStartCap		= false;
			_hasLineEndCap			= false;
			_hasImage				= false;
			_hasImageWrapMode		= false;
			_hasFont				= false;
			_hasFontColour			= false;

			_fillColor				= Color.White;
			_fillColorAlt			= Color.Gray;
			_type					= FillType.Solid;
			_hatchStyle				= HatchStyle.Cross;
			_lineColor				= Color.Black;
			_lineWidth				= 1.0F;
			_lineDashStyle			= DashStyle.Solid;
			_lineStartCap			= LineCap.Flat;
			_lineEndCap				= LineCap.Flat;
			_image					= null;
			_imageWrapMode			= WrapMode.Tile;

			_font					= null;
			_fontColour				= Color.Black;
		}
	
		/// <summary>
		/// Copies only the properties that other set locally; anything other inherited resolves
		/// through the new parent instead. Font and FontColor are never copied. This constructor
		/// does not call Reset, so uncopied fields hold their type defaults, such as Color.Empty
		/// and a zero width, and these show only when parent is null.
		/// </summary>
		internal Style(Style parent, Style other)
		{
			_parent = parent;

			if(other._hasFillColor)
				this.FillColor = other._fillColor;
			if(other._hasFillColorAlt)
				this.FillColorAlternate = other._fillColorAlt;
			if(other._hasType)
				this.Type = other._type;
			if(other._hasHatchStyle)
				this.HatchStyle = other._hatchStyle;
			if(other._hasLineColor)
				this.LineColor = other._lineColor;
			if(other._hasLineWidth)
				this.LineWidth = other._lineWidth;
			if(other._hasLineDashStyle)
				this.LineDashStyle = other._lineDashStyle;
			if(other._hasLineStartCap)
				this.LineStartCap = other._lineStartCap;
			if(other._hasLineEndCap)
				this.LineEndCap = other._lineEndCap;
			// The image is copied past its setter, so the copied Type is kept.
			if(other._hasImage)
			{
				_image = other._image;
				_hasImage = true;
			}
			if(other._hasImageWrapMode)
				this.ImageWrapMode = other._imageWrapMode;
		}

		internal void ApplyThemeFromXmlNode(XmlNode node)
		{
			// A new table is built on each call, so the Count check is always true. Keys are lower
			// case and are matched against x.Name.ToLower(), so element names are
			// case-insensitive.
			Hashtable elementsList = new Hashtable(26, 0.5F);

			if (elementsList.Count==0)
			{
				elementsList.Add("fillcolor",0);
				elementsList.Add("fillcoloralternate",1);
				elementsList.Add("type",2);
				elementsList.Add("hatchstyle", 3);
				elementsList.Add("linecolor",4);
				elementsList.Add("linewidth",5);
				elementsList.Add("linedashstyle",6);
				elementsList.Add("linestartcap",7);
				elementsList.Add("lineendcap",8);
				elementsList.Add("font",9);
				elementsList.Add("fontsize",10);
				elementsList.Add("fontstyle", 11);
				elementsList.Add("fontcolor",12);
			}

			// Reset drops every local setting, so any property the XML omits inherits from the
			// parent again. A null node returns here with no font assigned.
			Reset();
			if (node == null ) return;
			
			// Font elements are only collected during the loop and combined after it, so their
			// order in the XML does not matter. Size defaults to 10 and style to Regular.
			string fsize = "10", fstyle = "Regular", font = string.Empty;
			foreach(XmlNode x in node.ChildNodes)
			{
				try
				{
					object element = elementsList[x.Name.ToLower()];
					// Unrecognised element names are skipped without error.
					if (element == null)
						continue;
					switch((int)element)
					{
						case 0 :	this.FillColor = Color.FromName(x.InnerText); break;
						case 1 :	this.FillColorAlternate = Color.FromName(x.InnerText);break;
						// Enum names are parsed case-insensitively, so gradientvertical matches
						// GradientVertical.
						case 2 :		this.Type = (FillType)Enum.Parse(typeof(FillType), x.InnerText, true);break;
						case 3 :		this.HatchStyle = (HatchStyle)Enum.Parse(typeof(HatchStyle), x.InnerText, true); break;
						case 4 :		this.LineColor = Color.FromName(x.InnerText); break;
						// With the invariant culture, a width of 1.5 must be written with a dot
						// whatever the current locale.
						case 5 :		this.LineWidth = Convert.ToSingle(x.InnerText, CultureInfo.InvariantCulture); break;
						case 6 :		this.LineDashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), x.InnerText, true); break;
						case 7 :		this.LineStartCap = (LineCap)Enum.Parse(typeof(LineCap), x.InnerText, true); break;
						case 8 :		this.LineEndCap = (LineCap)Enum.Parse(typeof(LineCap), x.InnerText, true); break;
						case 9 :		font			= x.InnerText; break;
						case 10 :		fsize			= x.InnerText; break;
						case 11 :		fstyle			= x.InnerText; break;
						case 12 : 		this.FontColor  = Color.FromName(x.InnerText); break;
					}
				}
				catch(Exception e)
				{
					// Any parse failure stops processing and is rethrown as an XmlException naming
					// the element and its text. Properties set by earlier elements stay set.
					throw new XmlException("Could not process element '" + x.Name + "' value '" + x.InnerText + "'", e);
				}
			}
			{

				FontStyle f = FontStyle.Regular;
				
				// The initial 8 is always replaced by the parsed size.
				float fontSize = 8;
				try
				{
					// FontStyle is a flags enum, so Enum.Parse also accepts a comma list such as
					// Bold, Italic.
					f = (FontStyle)Enum.Parse(typeof(FontStyle), fstyle, true);
				}
				catch(Exception e)
				{
					throw new XmlException("Could not process element 'FontStyle' value '" + fstyle + "'", e);
				}

				try
				{
					fontSize = Convert.ToSingle(fsize, CultureInfo.InvariantCulture);
				}
				catch(Exception e)
				{
					throw new XmlException("Could not process element 'FontSize' value '" + fsize + "'", e);
				}
				
				// The three generic names select GDI+ generic families, and any other text is
				// passed as a family name. This block runs whenever node is non-null, so a theme
				// always replaces the font.
				switch(font.ToLower())
				{
					case "genericmonospace" : this.Font = new Font(FontFamily.GenericMonospace, fontSize, f); break;
					case "genericsansserif" : this.Font = new Font(FontFamily.GenericSansSerif, fontSize, f); break;
					case "genericserif" :  this.Font = new Font(FontFamily.GenericSerif, fontSize, f); break;
					default: this.Font = new Font(font, fontSize, f); break;
				}
		}
		}

		public override int GetHashCode()
		{
			// The hash combines the local backing fields with OR, not the inherited values, and
			// leaves out Font and FontColor.
			int hashCode = 0;
			
			hashCode |= _lineColor.GetHashCode();
			hashCode |= _lineWidth.GetHashCode();
			
			hashCode |= _fillColor.GetHashCode();
			hashCode |= _fillColorAlt.GetHashCode();
			
			hashCode |= _lineStartCap.GetHashCode();
			hashCode |= _lineEndCap.GetHashCode();
			hashCode |= _lineDashStyle.GetHashCode();
			hashCode |= _hatchStyle.GetHashCode();
			
			if (_image != null)
				hashCode |= _image.GetHashCode();
			hashCode |= _type.GetHashCode();
			
			return hashCode;
		}

		internal Style Parent {get { return _parent; } set { _parent = value; }}

		internal void DrawRect(Graphics g, Rectangle rect)
		{
			// The background is drawn first, so the border is painted over the fill's edge.
			DrawBackground(g, rect);
			DrawBorder(g, rect);
		}

		internal void DrawBackground(Graphics g, Rectangle rect)
		{
			// FillType.None draws nothing instead of painting with the transparent brush
			// CreateBrush would return.
			if(FillType.None == this.Type)
				return;
			using(Brush b = CreateBrush(g, rect))
				g.FillRectangle(b, rect);
		}
		
		internal void DrawBorder(Graphics g, Rectangle rect)
		{
			// Width and height are reduced by one because DrawRectangle covers one pixel beyond
			// them. For a 10 by 10 rect at (0,0), the outline runs from 0 to 9 and stays inside.
			using(Pen p = CreatePen(g))
				g.DrawRectangle(p, rect.Left, rect.Top, rect.Width-1, rect.Height-1);
		}

		internal Pen CreatePen(Graphics graphics) { return CreatePen(graphics, LineColor); }
		/// <summary>
		/// The caller owns the returned pen and must dispose it, as DrawBorder does. col replaces
		/// LineColor, while width, caps and dash style still come from the style.
		/// </summary>
		internal Pen CreatePen(Graphics graphics, Color col)
		{
			Pen p = new Pen(col, LineWidth);
			p.StartCap   = LineStartCap;
			p.EndCap     = LineEndCap;
			p.DashStyle  = LineDashStyle;
			return p;
		}

		/// <summary>
		/// Colours are resolved once through the inherited getters, and the caller must dispose the
		/// brush. For Hatch, FillColor is the foreground and FillColorAlternate the background.
		/// </summary>
		internal Brush CreateBrush(Graphics g, Rectangle rect)
		{
			Color c = FillColor;
			Color a = FillColorAlternate;
			
			switch(this.Type)
			{
				case FillType.None:	return new SolidBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
				case FillType.Hatch:										// Hatched Image
					return new HatchBrush(HatchStyle, c, a);
				case FillType.Image:
					return new TextureBrush(Image, ImageWrapMode);
				case FillType.GradientHorizontal:
					return new LinearGradientBrush(rect, c, a, LinearGradientMode.Horizontal);
				case FillType.GradientVertical:
					return new LinearGradientBrush(rect, c, a, LinearGradientMode.Vertical);
				case FillType.GradientForwardDiagonal:
					return new LinearGradientBrush(rect, c, a, LinearGradientMode.ForwardDiagonal);
				case FillType.GradientBackwardDiagonal:
					return new LinearGradientBrush(rect, c, a, LinearGradientMode.BackwardDiagonal);
				case FillType.InnerFillVertical:
					// SetSigmaBellShape(0.5, 1) puts the ending colour, FillColor, in the middle
					// and fades to FillColorAlternate at both sides. Angle 0 runs left to right,
					// so the band is vertical; the 90 degree case below runs top to bottom.
					LinearGradientBrush ifv = new LinearGradientBrush( rect, a, c, 0.0F, false);
					ifv.SetSigmaBellShape(.5F, 1F);
					return ifv;
				case FillType.InnerFillHorizontal:
					LinearGradientBrush ifh = new LinearGradientBrush( rect, a, c, 90.0F, false);
					ifh.SetSigmaBellShape(.5F, 1F);
					return ifh;
				case FillType.InnerFill:
					Rectangle centerRect = rect;
					// Inflate grows the rect by a quarter of its size on every side, so 100 by 40
					// becomes 150 by 60 around the same centre. A corner at (50, 20) from the
					// centre gives (50/75)² + (20/30)² ≈ 0.89, inside the ellipse, so the whole
					// rect is covered.
					centerRect.Inflate(rect.Width/4, rect.Height/4);
					using(GraphicsPath dotPath = new GraphicsPath())
					{
						dotPath.AddEllipse(centerRect);
						return new PathGradientBrush(dotPath){CenterColor = c, SurroundColors = new Color[]{a}};
					}
				default:												// Solid Image
					return new SolidBrush(c);
			}
		}
		
		[DefaultValue(null)]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public Image Image 
		{ 
			// An Image set to null still counts as local and hides the parent's image.
			get { return (_hasImage || null == _parent ? _image : _parent.Image);  }
			// Setting an image also switches the fill type to Image; clearing it leaves Image for Solid.
			set
			{
				_image = value; _hasImage = true;
				if(value != null) this.Type = Style.FillType.Image;
				else if(this.Type == Style.FillType.Image) this.Type = Style.FillType.Solid;
			}
		}
	
		[Category("Appearance")]
		[DefaultValue(null)]
		[NotifyParentProperty(true)]
		public Uri ImageUri			{ 
			// This property is write-only and the URI is not stored. A file URI loads from its
			// local path; any other URI is fetched whole with WebClient, and both paths go through
			// Image.
			set 
			{if(value.IsFile)
				this.Image = new Bitmap(value.LocalPath);
			else				// why donnae uri's return a stream
			{
				// The download is held in memory, which the bitmap keeps reading from.
				using(WebClient client = new WebClient())
					Image = new Bitmap(new MemoryStream(client.DownloadData(value.AbsoluteUri)));
			}
			}
		}
		
		[DefaultValue(typeof(WrapMode),"Tile")]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public WrapMode ImageWrapMode
		{
			get { return (_hasImageWrapMode || null == _parent ? _imageWrapMode : _parent.ImageWrapMode); }
			set { _imageWrapMode = value; _hasImageWrapMode = true; }
		}

		[DefaultValue(typeof(Color), "White")]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public Color FillColor 
		{
			get { return (_hasFillColor || null == _parent ? _fillColor : _parent.FillColor); }
			set { _hasFillColor = true; _fillColor = value; }
		}

		[DefaultValue(typeof(Color), "Gray")]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public Color FillColorAlternate 
		{
			get { return (_hasFillColorAlt || null == _parent ? _fillColorAlt : _parent.FillColorAlternate); }
			set { _fillColorAlt = value; _hasFillColorAlt = true; }
		}

		[DefaultValue(typeof(HatchStyle),"Cross")]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public HatchStyle HatchStyle 
		{
			get { return (_hasHatchStyle || null == _parent ? _hatchStyle : _parent.HatchStyle); }
			set { _hatchStyle = value; _hasHatchStyle = true; }
		}

		[DefaultValue(1.0F)]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public float LineWidth	
		{
			get { return (_hasLineWidth || null == _parent ? _lineWidth : _parent.LineWidth); }
			set { _lineWidth = value; _hasLineWidth = true; }
		}

			
		[DefaultValue(typeof(FillType),"Solid")]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public FillType Type 
		{
			get { return (_hasType || null == _parent ? _type : _parent.Type); }
			set { _type = value; _hasType = true; }
		}
		
		[DefaultValue(typeof(Color),"Black")]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public Color LineColor	
		{
			get { return (_hasLineColor || null == _parent ? _lineColor : _parent.LineColor); }
			set { _lineColor = value; _hasLineColor = true; }
		}

		[DefaultValue(typeof(DashStyle),"Solid")]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public DashStyle LineDashStyle
		{
			get { return (_hasLineDashStyle || null == _parent ? _lineDashStyle : _parent.LineDashStyle); }
			set { _lineDashStyle = value; _hasLineDashStyle = true; }
		}

		[DefaultValue(typeof(LineCap),"Flat")]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public LineCap LineStartCap
		{
			get { return (_hasLineStartCap || null == _parent ? _lineStartCap : _parent.LineStartCap); }
			set { _lineStartCap = value; _hasLineStartCap = true; }
		}

		[DefaultValue(typeof(LineCap),"Flat")]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public LineCap LineEndCap
		{
			get { return (_hasLineEndCap || null == _parent ? _lineEndCap : _parent.LineEndCap); }
			set { _lineEndCap = value; _hasLineEndCap = true; }
		}
		
		[DefaultValue(typeof(Font),"")]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public Font Font	
		{
			get 
			{
				
				if (_hasFont || null == _parent)
				{
					// A missing local font is replaced by a 10 point generic serif font, which is
					// cached in _font without setting _hasFont.
					if(null == _font)
						_font = new Font(FontFamily.GenericSerif, 10);

					return _font;
				}
				return _parent.Font; 
			}
			
			set { _font = value; _hasFont = true; }
		}

		[DefaultValue(typeof(Color),"")]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		public Color FontColor	
		{
			get { return (_hasFontColour || null == _parent ? _fontColour : _parent.FontColor); }
			set { _fontColour = value; _hasFontColour = true; }
		}
	}
}
