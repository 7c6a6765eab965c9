using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace JalriVia
{
	/// <summary>
	/// This class is used to draw the axis properties in a chart.
	/// </summary>
	[TypeConverter( typeof( System.ComponentModel.ExpandableObjectConverter ))]
	public class Axis
	{
		/// <summary>
		/// This is the axis orientation choices
		/// </summary>
		public enum AxisOrientation { Vertical, Horizontal};

		/// <summary>
		/// This is the tick mark type choices
		/// </summary>
		public enum TickMarkType { Line, Cross };
		private bool		_hasLabelColor				= false;
		private bool		_hasAxisColor				= false;
		private bool		_hasMajorTickColor			= false;
		private Color		_majorTickColor;
		private Color		_minorTickColor;
		private Color		_majorLineColor;
		private Color		_minorLineColor;
		private Color		_axisColor;
		private Color		_labelColor;
		private int			_axisWidth;
		private int			_majorTickLength;
		private int			_minorTickLength;
		private bool		_visible;
		private bool		_showMajorTicks;	
		private bool		_showMinorTicks;	
		private bool		_showMajorLines;	
		private bool		_showMinorLines;	
		private bool		_showLabels;	
		private AxisOrientation _axisOrientation;
		private TickMarkType _tickMarkType;
		private Font		_font						= null;
		private bool		_autoScaleMin;
		private bool		_autoScaleMax;
		private bool		_autoScaleStep;
		private bool		_rotateLabels;
		private ChartEngine _chart;
		private double		_min;
		private double		_max;
		private double		_minorTickStep;
		private double		_majorTickStep;
		#region Constructor
		/// <summary>
		/// Constructor for axis.  An axis has to keep track of what engine it is part of and it's orientation.
		/// Additionally, x axis defaults to different default values for minor ticks, etc., so the orientation
		/// must be consulted.  This is set in the constructor.
		/// </summary>
		/// <param name="ownerChart"></param>
		/// <param name="orientation"></param>
		public Axis(ChartEngine ownerChart, AxisOrientation orientation)
		{
			// The owning engine supplies fallback colours and font through CanvasStyle, so it must
			// not be null once those getters are read.
			_chart = ownerChart;
			_axisOrientation			= orientation;
			// Properties are set through their setters, so defaults here follow the same side
			// effects as caller assignments; AutoScaleMin and AutoScaleMax must come after any Min
			// or Max setter, since those switch autoscaling off.
			MajorTickLength = 10;
			MinorTickLength = 5;
			MinorTickColor = Color.Gray;
			MajorLineColor = Color.Gray;
			MinorLineColor = Color.LightGray;
			Visible = true;
			ShowMajorTicks = true;
			ShowMajorLines = true;
			ShowLabels = true;
			// Step fields are written directly rather than through MajorTickStep and
			// MinorTickStep, whose setters would turn AutoScaleStep off and force ticks or lines
			// on.
			_majorTickStep = 1;
			_minorTickStep = 0.1;
			AxisWidth = 2;
			TickMark = TickMarkType.Cross;
			AutoScaleMin = true;
			AutoScaleMax = true;
			_autoScaleStep = true;
			_rotateLabels = false;
			// Vertical axes start with minor ticks off and horizontal ones with them on; minor
			// lines are off for both.
			switch (orientation)
			{
				case AxisOrientation.Vertical:
					ShowMinorTicks = false;
					ShowMinorLines = false;
					break;
				case AxisOrientation.Horizontal:
					ShowMinorTicks = true;
					ShowMinorLines = false;
					break;
			}
		}
		#endregion

		#region Theme
		/// <summary>
		/// A null node leaves every setting untouched. Child names are matched case-insensitively
		/// and unknown names are ignored, unlike the engine-level theme loader, which rejects them.
		/// </summary>
		internal void ApplyThemeFromXmlNode( XmlNode node )
		{
			if( node == null )
			{
				return;
			}

			// Font parts are collected first and the font is built once after the loop, because
			// the three elements may appear in any order.
			string sFontSize = "10";
			string sFontStyle = "Regular";
			string sFontFace = string.Empty;

			foreach( XmlNode eachNode in node.ChildNodes )
			{
				try
				{
					switch( eachNode.Name.ToLower() )
					{
						case "font":
							sFontFace = eachNode.InnerText;
							break;
						case "fontsize":
							sFontSize = eachNode.InnerText;
							break;
						case "fontstyle":
							sFontStyle = eachNode.InnerText;
							break;
						case "majortickcolor":
							// Color.FromName does not throw on an unknown name; it yields a colour
							// with zero components rather than failing the theme.
							MajorTickColor = Color.FromName( eachNode.InnerText );
							break;
						case "minortickcolor":
							MinorTickColor = Color.FromName( eachNode.InnerText );
							break;
						case "majorlinecolor":
							MajorLineColor = Color.FromName( eachNode.InnerText );
							break;
						case "minorlinecolor":
							MinorLineColor = Color.FromName( eachNode.InnerText );
							break;
						case "axiscolor":
							AxisColor = Color.FromName( eachNode.InnerText );
							break;
						case "labelcolor":
							LabelColor = Color.FromName( eachNode.InnerText );
							break;
						case "axiswidth":
							AxisWidth = Convert.ToInt32( eachNode.InnerText );
							break;
						case "majorticklength":
							MajorTickLength = Convert.ToInt32( eachNode.InnerText );
							break;
						case "minorticklength":
							MinorTickLength = Convert.ToInt32( eachNode.InnerText );
							break;
						case "showmajorticks":
							ShowMajorTicks = Convert.ToBoolean( eachNode.InnerText );
							break;
						case "showminorticks":
							ShowMinorTicks = Convert.ToBoolean( eachNode.InnerText );
							break;
						case "showmajorlines":
							ShowMajorLines = Convert.ToBoolean( eachNode.InnerText );
							break;
						case "showminorlines":
							ShowMinorLines = Convert.ToBoolean( eachNode.InnerText );
							break;
						case "showlabels":
							ShowLabels = Convert.ToBoolean( eachNode.InnerText );
							break;
						case "rotatelabels":
							RotateLabels = Convert.ToBoolean( eachNode.InnerText );
							break;
						case "tickmarktype":
							// Case-insensitive parse, so "cross" and "Cross" both work; an unknown
							// name throws and is rewrapped below.
							TickMark = (TickMarkType)Enum.Parse( typeof( TickMarkType ), eachNode.InnerText, true );
							break;
						case "minortickstep":
							// Going through the setter means a theme that sets a step also
							// disables AutoScaleStep and forces minor ticks on.
							MinorTickStep = Convert.ToDouble( eachNode.InnerText, CultureInfo.InvariantCulture );
							break;
						case "majortickstep":
							MajorTickStep = Convert.ToDouble( eachNode.InnerText, CultureInfo.InvariantCulture );
							break;
					}
				}
				catch( Exception ex )
				{
					// Any conversion failure is rewrapped with the element name and text so a bad
					// theme points at the offending element.
					throw new XmlException("Could not process element '" + eachNode.Name +
						"' value '" + eachNode.InnerText + "'", ex );
				}
			}

			// This will happen at the end so it relies on the data in all three parameters
			FontStyle fStyle = FontStyle.Regular;
			// Only a placeholder; it is always overwritten by the parsed size, which itself
			// defaults to "10".
			float fSize = 8;
			try	
			{
				fStyle = (FontStyle)Enum.Parse( typeof( FontStyle ), sFontStyle, true );
			}
			catch( Exception ex )
			{
				throw new XmlException("Could not process element 'FontStyle' value '" + sFontStyle + "'", ex );
			}
			try	
			{
				fSize = Convert.ToSingle( sFontSize, CultureInfo.InvariantCulture );
			}
			catch( Exception ex )
			{
				throw new XmlException("Could not process element 'FontSize' value '" + sFontSize + "'", ex );
			}
	
			// Without a font element the axis keeps no font of its own and inherits the canvas font.
			if( sFontFace.Length == 0 )
			{
				Font = null;
				return;
			}
			switch( sFontFace.ToLower() )
			{
				// These names map to the framework's generic families instead of being looked up
				// as installed face names.
				case "genericmonospace":
					Font = new Font( FontFamily.GenericMonospace, fSize, fStyle );
					break;
				case "genericsansserif":
					Font = new Font( FontFamily.GenericSansSerif, fSize, fStyle );
					break;
				case "genericserif":
					Font = new Font( FontFamily.GenericSerif, fSize, fStyle );
					break;
				default:
					Font = new Font ( sFontFace, fSize, fStyle );
					break;
			}	
		}
		#endregion
		#region Properties
		/// <summary>
		/// This is the color for the major tick
		/// </summary>
		public Color MajorTickColor
		{
			get
			{
				// Until a colour is assigned, the major tick follows the canvas font colour, so
				// theme changes to the canvas carry over.
				if( _hasMajorTickColor )
				{
					return _majorTickColor;
				}
				else
					return _chart.CanvasStyle.FontColor;
			}
			set
			{
				_majorTickColor = value; 
				_hasMajorTickColor = true;
			}
		}

		/// <summary>
		/// This is the color for the minor tick
		/// </summary>
		public Color MinorTickColor
		{
			get
			{
				return _minorTickColor;
			}
			set
			{
				_minorTickColor = value; 
			}
		}

		/// <summary>
		/// This is the color for the major line
		/// </summary>
		public Color MajorLineColor
		{
			get
			{
				return _majorLineColor;
			}
			set
			{
				_majorLineColor = value; 
			}
		}

		/// <summary>
		/// This is the color for the minor line
		/// </summary>
		public Color MinorLineColor
		{
			get
			{
				return _minorLineColor;
			}
			set
			{
				_minorLineColor = value; 
			}
		}

		/// <summary>
		/// This is the color for thge axis line
		/// </summary>
		public Color AxisColor
		{
			get
			{
				// Same fallback as MajorTickColor: unset means the canvas font colour.
				if( _hasAxisColor )
					return _axisColor;
				else
					return _chart.CanvasStyle.FontColor;
			}
			set
			{
				_axisColor = value;
				_hasAxisColor = true;
			}
		}

		/// <summary>
		/// This is the width of the axis line
		/// </summary>
		public int AxisWidth
		{
			get
			{
				return _axisWidth;
			}
			set
			{
				_axisWidth = value;
			}
		}

		/// <summary>
		/// This is the length of the major ticks, in pixels
		/// </summary>
		public int MajorTickLength
		{
			get
			{
				return _majorTickLength;
			}
			set
			{
				_majorTickLength = value;
			}
		}

		/// <summary>
		/// This is the length of the minor ticks, in pixels
		/// </summary>
		public int MinorTickLength
		{
			get{ 
				return _minorTickLength;
			}
			set
			{
				_minorTickLength = value;
			}
		}

		/// <summary>
		/// This is the text font for the axis
		/// </summary>
		public Font Font
		{
			get
			{
				// A null font means inherit the canvas font; assigning null restores that
				// inheritance.
				if( _font == null )
				{
					return _chart.CanvasStyle.Font;
				}
				else
				{
					return _font;
				}
			}
			set
			{
				_font = value;
			}
		}
        
		/// <summary>
		/// Gets the axis orientation.  Not allowed to be set; this is done in the constructor.
		/// </summary>
		public AxisOrientation Orientation
		{
			get{ return _axisOrientation; }
		}

		///<summary>Get Set property for visibility of axis</summary>
		public bool Visible
		{
			get{return _visible;}
			set {_visible = value;}
		}

		/// <summary>
		/// Get set property for major tick i.e. possible gridline positions.
		/// </summary>
		public bool ShowMajorTicks
		{
			get{return _showMajorTicks;}
			set {_showMajorTicks = value;}
		}

		/// <summary>
		/// Get set property for minor tick visibility
		/// </summary>
		public bool ShowMinorTicks
		{
			get{return _showMinorTicks;}
			set {_showMinorTicks = value;}
		}

		/// <summary>
		/// This property determines whether the Gridlines are to be shown or not
		/// </summary>
		public bool ShowMajorLines
		{
			get{return _showMajorLines;}
			set{_showMajorLines = value;}
		}

		/// <summary>
		/// Get set property for minor lines
		/// </summary>
		public bool ShowMinorLines
		{
			get { return _showMinorLines; }
			set { _showMinorLines = value; }
		}

		/// <summary>
		/// Get set property for label visibility
		/// </summary>
		public bool ShowLabels
		{
			get { return _showLabels; }
			set { _showLabels = value; }
		}

		/// <summary>
		/// Property determines if Labels need to be rotated. By default, they are horizontal.
		/// </summary>
		public bool RotateLabels
		{
			get { return _rotateLabels; }
			set { _rotateLabels = value; }
		}

		/// <summary>
		/// Property shows the tick mark type. This can either be a line or a cross
		/// </summary>
		public TickMarkType TickMark
		{
			get { return _tickMarkType; }
			set { _tickMarkType = value; }
		}

		/// <summary>
		/// Determines label color of the axis material
		/// </summary>
		public Color LabelColor
		{
			get
			{
				// Unset label colour follows the canvas font colour; once assigned there is no way
				// back to following it.
				if( _hasLabelColor )
				{
					return _labelColor;
				}
				else
				{
					return _chart.CanvasStyle.FontColor;
				}
			}
			set
			{
				_labelColor = value;
				_hasLabelColor = true;
			}
		}

		/// <summary>
		/// Gets or sets whether or not auto scaling of the
		/// axis is turned on.  Shortcut to set both min and max autoscales.
		/// </summary>
		public bool AutoScaleRange
		{
			// True only when both ends autoscale; setting it writes both flags.
			get{ return (_autoScaleMin & _autoScaleMax); }
			set
			{
				AutoScaleMin = value;
				AutoScaleMax = value;
			}
		}

		/// <summary>
		/// Gets or sets Auto Scale for Min
		/// </summary>
		public bool AutoScaleMin
		{
			get { return _autoScaleMin; }
			set { _autoScaleMin = value; }
		}

		/// <summary>
		/// autocaling maximum range
		/// </summary>
		public bool AutoScaleMax
		{
			get { return _autoScaleMax; }
			set { _autoScaleMax = value; }
		}

		/// <summary>
		/// Controls autosetting step sizes
		/// </summary>
		public bool AutoScaleStep
		{
			get { return _autoScaleStep; }
			set { _autoScaleStep = value; }
		}

		/// <summary>
		/// Gets or sets the minimum value of the axis.  Setting this
		/// sets AutoScaleMin property to false.
		/// </summary>
		public double Min
		{
			get{ return _min; }
			set
			{
				// Assigning a bound pins it, so autoscaling no longer overrides the caller's
				// value.
				AutoScaleMin = false;
				_min = value; 
			}
		}

		/// <summary>
		/// Gets or sets the maximum value of the axis.  Setting this
		/// sets AutoScaleMax property to false.
		/// </summary>
		public double Max
		{
			get{ return _max; }
			set
			{
				AutoScaleMax = false;
				_max = value; 
			}
		}

		/// <summary>
		/// Gets the range of the axis.  This is range from min to max, not the total range
		/// of the data series.
		/// </summary>
		public double Range
		{
			// Can be zero or negative if Max is not above Min.
			get{ return _max - _min; }
		}

		/// <summary>
		/// Sets the step size of the axis minor ticks.  By setting, you turn off
		/// autoscaling of the step size.
		/// </summary>
		public double MinorTickStep
		{
			get{ return _minorTickStep; }
			set 
			{ 
				// Setting a step also turns minor ticks on, so a themed or caller step is always
				// visible.
				_minorTickStep = value;
				AutoScaleStep = false;
				ShowMinorTicks = true;
			}
		}

		/// <summary>
		/// Sets the step size of the axis major ticks.  By setting, you turn off
		/// autoscaling of the step size.
		/// </summary>
		public double MajorTickStep
		{
			get{ return _majorTickStep; }
			set 
			{ 
				// Setting the major step forces major grid lines on, not major ticks.
				_majorTickStep = value;
				AutoScaleStep = false;
				ShowMajorLines = true;
			}
		}

		/// <summary>
		/// Gets the number of major ticks.  Usually this is implicitly defined
		/// by the user when he sets the step size.
		/// </summary>
		public int MajorTickCount
		{
			// Rounded up so a partial final interval still gets a tick: range 10 with step 3 gives
			// 4. A zero step divides by zero.
			get{ return (int)Math.Ceiling( Range / MajorTickStep ); }
		}
		#endregion
	}
}
