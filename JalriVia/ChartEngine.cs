using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using JalriVia.Providers;
using JalriVia.Canvas;

namespace JalriVia
{
	/// <summary>
	/// This is the class that acts as the chart object.
	/// </summary>
	public class ChartEngine: IChartVisualProperties, IDataProviderTarget, ISeriesProvider
	{
		#region Event Declarations
		///<summary>Delegate for our event</summary>
		public delegate string XLableFormatHandler( object sender, XLabelFormatArgs e );
		/// <summary>
		/// Event that will allow people to override how the values are formatted on the XAxis.
		/// </summary>
		public event XLableFormatHandler FormatXLabel;

		///<summary>Delegate for our event</summary>
		public delegate string YLableFormatHandler( object sender, YLabelFormatArgs e );
		/// <summary>
		/// Event that will allow people to override how the values are formatted on the YAxis.
		/// </summary>
		public event YLableFormatHandler FormatYLabel;
		#endregion
		
		#region Private Chart Styles
		private Style	_chartFill;
		private Style	_canvasFill;
		private Style	_axisFill;

		private Style	_dataLabelStyle;
		private string	_dataLabelFormat				= "0";
		private bool	_showDataLabel					= false;
		private VerticalAlign _dataLabelAlignment		= VerticalAlign.Top;
		private bool	_dataPointsUseSeriesColors		= false;
		private Rectangle _customRect;
		#endregion

		#region Private chart properties
		private string	_labelColumnName;
		private Axis		_xAxis;
		private Axis[]		_yAxis;
		private Legend		_legend;
		private Header		_header;
		private Shadow		_shadowObject;
		#endregion

		#region Public Styles

		private Style	[]		_defaultSeriesStyles;
		private ColorPalette	_colorPalette;
		#endregion

		#region Private Data Object
		private object					_dataSource;
		private bool					_dataBound;
		private SeriesCollection		_seriesCollection;
		#endregion

		#region Private Graphic & Drawing Properties
		private int						_padding;
		private float					_barWidth;
		#endregion

		#region Theme Handling

		private Theme					_theme;
		#endregion
		#region Constructor
		/// <summary>
		/// Constructor that takes care of styles and axes
		/// </summary>
		public ChartEngine()
		{
			// Create default set of series styles
			ColorPalette = ColorPalette.Default;

			// Created before the axes and styles; SeriesCollection is given the owning engine.
			_seriesCollection = new SeriesCollection( this );

			// The canvas style is created first because the chart, axis and data label styles are
			// built on it.
			_canvasFill = new Style();
			_chartFill = new Style( _canvasFill );
			_axisFill = new Style( _canvasFill, Color.Black, Color.LightBlue );
			_dataLabelStyle = new Style( _chartFill );

			_legend = new Legend( this );
			_header = new Header( this );
			_shadowObject = new Shadow();

			// The X axis is built with Vertical orientation and both Y axes with Horizontal, so
			// they take the matching minor-tick defaults.
			_xAxis = new Axis( this, Axis.AxisOrientation.Vertical );
			_yAxis = new Axis[2];
			_yAxis[0] = new Axis( this, Axis.AxisOrientation.Horizontal );
			_yAxis[1] = new Axis( this, Axis.AxisOrientation.Horizontal );

			_dataBound = false;

			// The default theme is loaded after every styled object exists, since the loader
			// writes into all of them.
			_theme = Theme.Default;
			ApplyTheme();

			// Set after the theme, so these values replace any barwidth the default theme sets.
			Padding = Globals.DefaultPadding;
			BarWidth = Globals.DefaultBarWidth;
		}

		#endregion

		#region Drawing Method
		/// <summary>
		/// Draw with a width and height, starting at the origin.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		public void Draw( System.Drawing.Graphics g, int width, int height )
		{
			Draw(g,  new Rectangle( 0, 0, width, height ) );
		}

		/// <summary>
		/// Draw with a rectangle instead of width and height.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="rect"></param>
		public void Draw( System.Drawing.Graphics g, Rectangle rect )
		{
			// Nothing is drawn, not even the background, when there are no series.
			if( Series.Count < 1 ) return;
			CoordinateSystem coordSys = Series[0].CoordinateSystem;
			foreach( Series series in Series )
			{
				// All series must share the first series' coordinate system, since one canvas
				// draws them all.
				if( coordSys != series.CoordinateSystem )
				{
					throw new System.InvalidOperationException( 
						Globals.StringManager.GetString( "unableToMixChartsWithDifferentCoordinateSystems" )
					);
				}
			}

			// Binding runs once per engine; later draws reuse the bound series.
			Bind();
			// Create the area to work with
			CanvasStyle.DrawRect( g, rect );
			// Padding shrinks the area on all four sides after the background fills the full
			// rectangle; padding 10 on 300x200 leaves 280x180.
			rect.Inflate(-Padding,-Padding );

			// See if header is enabled, and deduct its shape from the drawing rect
			Rectangle headerRect = Rectangle.Empty;
			Rectangle legendRect = Rectangle.Empty;
			bool headerTrimRect = false;
			if( Header.Visible )
			{ 
				// The header is measured before the legend, so it claims space first and the
				// legend measures against what remains.
				headerRect = Header.Measure( g, rect, out headerTrimRect );
				if( ! headerRect.IsEmpty && headerTrimRect )		// If header wants to trim as much as it can
				{
					rect = Globals.GetRemainingRect( this, rect, headerRect );
				}
			}

			bool legendTrimRect = false;
			if( Legend.Visible )
			{
				 legendRect = Legend.Measure( g, rect, out legendTrimRect );
				if( ! legendRect.IsEmpty && legendTrimRect )		// If legend wants to trim as much as it can
				{
					rect = Globals.GetRemainingRect( this, rect, legendRect );
				}
			}

			Canvas.BaseCanvas canv;
			switch( Series[0].CoordinateSystem )
			{
				case CoordinateSystem.Custom:
					canv = new EmptyCanvas();
					break;
				case CoordinateSystem.Cartesian:
					canv = new Cartesian();
					break;
				default:
					throw new InvalidOperationException( Globals.StringManager.GetString( "unknownCoordinateSystemOnSeries" ) );
			}

			// If custom rect is specified, use that instead
			if( ! _customRect.IsEmpty )
			{
				canv.Draw( this, g, _customRect );
			}
			else
			{
				canv.Draw( this, g, rect );
			}

			//Draw legend at the end, so that it gets drawn on top of other
			//elements. This is useful for overlapping charts, that might
			//overlap with the legend.
			if( Legend.Visible && ! legendRect.IsEmpty )
			{
				// Clipping keeps legend drawing within its measured rectangle; it is reset so
				// later drawing is not clipped.
				g.SetClip( legendRect );
				Legend.Draw( g, legendRect );
				g.ResetClip();
			}

			if( Header.Visible && ! headerRect.IsEmpty )
			{
				g.SetClip( headerRect );
				Header.Draw( g, headerRect );
				g.ResetClip();
			}
		}
		#endregion

		#region Data Binding
		private void Bind()
		{
			if( ! _dataBound )
			{
				Series.Bind();
				_dataBound = true;
			}
		}

		// This is the part where we use the label format delegate
		// to determine the X label text
		internal string GetXLabel( Axis axis, DataPoint point )
		{
			// When a handler is attached its return value is used as is, not the Label it may have
			// set on the arguments.
			if( FormatXLabel != null )
			{
				XLabelFormatArgs xLabelArgs = new XLabelFormatArgs( point.Label );
				return FormatXLabel(axis, xLabelArgs);
			}
			else 
				return point.Label;
		}
		internal string GetYLabel( Axis axis, double v)
		{
			// Rounding to 10 decimals hides binary noise from step arithmetic, so
			// 0.30000000000000004 prints as 0.3.
			v = Math.Round( v, 10 );
			// Formatted with the current culture's number format.
			string s = v.ToString();
			if( FormatYLabel != null )
			{
				YLabelFormatArgs yLabelArgs = new YLabelFormatArgs( s, v);
				return FormatYLabel( axis, yLabelArgs );
			}
			else 
				return s;
		}
		#endregion

		#region Themes
		/// <summary>
		/// This function applies a theme specified in xml format.
		/// It attempts to populate all known parameters from the xml file.
		/// </summary>
		/// <param name="xml">the theme in Xml format</param>
		public void ApplyCustomTheme( string xml)
		{
			StringReader tr = new StringReader(xml);
			XmlDocument doc = new XmlDocument();
			// Resolver is null so the theme document cannot pull in external entities or DTDs.
			doc.XmlResolver = null;
			doc.Load(tr);

			LoadThemeFromXmlDocument(doc);
		}

		/// <summary>
		/// Same as previous. Except we pass in a memory stream versus an xml string
		/// </summary>
		/// <param name="xmlStream"></param>
		public void ApplyCustomTheme( Stream xmlStream )
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load( xmlStream );
			LoadThemeFromXmlDocument( doc );
		}

		/// <summary>
		/// Applies the current theme from a resource, built at compile time.
		/// </summary>
		private void ApplyTheme()
		{
			// Load the resource of the current theme
			Assembly a = Assembly.GetExecutingAssembly();
			// The resource name comes from the enum name, so each Theme value needs a matching
			// embedded XML file.
			XmlDocument doc = new XmlDocument();
			using( Stream stream = a.GetManifestResourceStream("JalriVia.Themes." + _theme.ToString() + ".xml") )
				doc.Load( stream );

			LoadThemeFromXmlDocument( doc );
		}

		private void LoadThemeFromXmlDocument( XmlDocument doc )
		{
			// The root must be an element named Theme exactly; any other root leaves n null and
			// the loop throws.
			XmlNode n = doc.SelectSingleNode("Theme");
			foreach( XmlNode eachNode in n.ChildNodes )
			{
				try
				{
					switch( eachNode.Name.ToLower() )
					{
						case "canvasstyle":
							_canvasFill.ApplyThemeFromXmlNode( eachNode );
							break;
						case "chartstyle":
							_chartFill.ApplyThemeFromXmlNode( eachNode );
							break;
						case "axisstyle":
							_axisFill.ApplyThemeFromXmlNode( eachNode );
							break;
						case "datalabelstyle":
							_dataLabelStyle.ApplyThemeFromXmlNode( eachNode );
							break;
						case "seriesstyles":
							ApplySeriesStylesFromXML( eachNode );
							break;
						case "header":
							_header.ApplyThemeFromXmlNode( eachNode );
							break;
						case "legend":
							_legend.ApplyThemeFromXmlNode( eachNode );
							break;
						case "yaxis":
							_yAxis[0].ApplyThemeFromXmlNode( eachNode );
							break;
						case "secondaryyaxis":
							_yAxis[1].ApplyThemeFromXmlNode( eachNode );
							break;
						case "xaxis":
							_xAxis.ApplyThemeFromXmlNode( eachNode );
							break;
						case "shadow":
							_shadowObject.ApplyThemeFromXmlNode( eachNode );
							break;
						case "datalabelformat":
							DataLabelFormat = eachNode.InnerText;
							break;
						case "showdatalabel":
							ShowDataLabel = Convert.ToBoolean( eachNode.InnerText );
							break;
						case "datalabelalignment":
							DataLabelAlignment = (VerticalAlign)Enum.Parse( typeof( VerticalAlign ), eachNode.InnerText, true);
							break;
						case "datapointsuseseriescolors":
							DataPointsUseSeriesColors = Convert.ToBoolean( eachNode.InnerText );
							break;
						case "barwidth":
							BarWidth = Convert.ToSingle( eachNode.InnerText, CultureInfo.InvariantCulture );
							break;
						// Unlike axis theme nodes, any unrecognised top-level element stops the
						// load.
						default:
							throw new XmlException("Unknown XML Element '" + eachNode.Name + "'" );
					}
				}
				catch( Exception ex )
				{
					// Elements processed before a failure keep their new values, so a bad theme
					// can be partly applied.
					throw new XmlException("Could not process element '" + eachNode.Name +
						"' value '" + eachNode.InnerText + "'", ex );
				}
			}
		}

		
		private void ApplySeriesStylesFromXML( XmlNode node )
		{
			if( node == null )
			{
				return;
			}

			XmlNodeList styleNodes = node.SelectNodes( "Style" );
			// Only direct Style children count; an empty list leaves zero default series styles.
			Style [] styles = new Style [styleNodes.Count];
			int i=0;
			foreach( XmlNode eachNode in styleNodes )
			{
				Style s = new Style();
				s.ApplyThemeFromXmlNode( eachNode );
				styles[i++] = s;
			}
			_defaultSeriesStyles = styles;
		}

		/// <summary>
		/// This is the theme property choice
		/// </summary>
		public Theme Theme
		{
			get{ return _theme; }
			set { 
				// Reassigning the current theme does not reload it, so overrides made since are
				// kept.
				if( _theme != value )
				{
					_theme = value; 
					ApplyTheme();
				}
			}
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// A property to hold the Label/X data points for cases where Datasource = "DataSet"
		/// </summary>
		public string LabelColumnName
		{
			get{ return _labelColumnName;}
			set {_labelColumnName = value;}
		}


		/// <summary>
		/// This is the color for the chart panel under the canvas
		/// </summary>
		public Style ChartStyle
		{
			get
			{
				return _chartFill;
			}
		}
        
		/// <summary>
		/// This is the color for the axis style under the canvas
		/// </summary>
		public Style AxisStyle
		{
			get
			{
				return _axisFill;
			}
		}

		/// <summary>
		/// Gets the canvas style
		/// </summary>
		public Style CanvasStyle
		{
			get
			{
				return _canvasFill;
			}
		}

		/// <summary>
		/// DataLabel style
		/// </summary>
		public Style DataLabelStyle
		{
			get
			{
				return _dataLabelStyle;
			}
		}

		/// <summary>
		/// This property controls whether data point values are printed along side them for charts.
		/// </summary>
		public bool ShowDataLabel
		{
			get{ return _showDataLabel; }
			set{ _showDataLabel = value; }
		}

		/// <summary>
		/// Axis defining chart X 
		/// </summary>
		public Axis XAxis
		{
			get
			{
				return _xAxis;
			}
		}

		/// <summary>
		/// Axis defining chart Y
		/// </summary>
		public Axis YAxis
		{
			get
			{
				return _yAxis[0];
			}
		}

		/// <summary>
		/// Secondary (right hand side) axis defining chart Y
		/// </summary>
		public Axis SecondaryYAxis
		{
			get
			{
				return _yAxis[1];
			}
		}

		/// <summary>
		/// This is the control for the legend
		/// </summary>
		public Legend Legend
		{
			get
			{
				return _legend;
			}
		}

		/// <summary>
		/// Sets the control object for chart header which is used to show more details
		/// for the chart.
		/// </summary>
		public Header Header
		{
			get
			{
				return _header;
			}
		}

		///<summary>
		/// Gets the Pading value for chart area
		///</summary>
		public int Padding
		{
			get
			{
				return _padding;
			}
			set
			{
				_padding = value;
			}
		}

		/// <summary>
		/// This is the property to control the value of the bar width of a bar chart
		/// </summary>
		public float BarWidth
		{
			get{ return _barWidth; }
			set {_barWidth = value; }
		}

		/// <summary>
		/// This property controls the format of the datalabel, if the value is to be printed.
		/// </summary>
		public string DataLabelFormat
		{
			get{ return _dataLabelFormat; }
			set{ _dataLabelFormat = value; }
		}
        
		/// <summary>
		/// This is the property to control the vertical alignment of the data label.
		/// </summary>
		public VerticalAlign DataLabelAlignment
		{
			get{ return _dataLabelAlignment; }
			set{ _dataLabelAlignment = value; }
		}

		/// <summary>
		/// Controls whether point level datalabels use series colors; invalid on some plot types
		/// </summary>
		public bool DataPointsUseSeriesColors
		{
			get	{ return _dataPointsUseSeriesColors; }
			set { _dataPointsUseSeriesColors = value; }
		}

		/// <summary>
		/// Gets the shadow settings of the chart.
		/// </summary>
		public Shadow Shadow
		{
			get
			{
				return _shadowObject;
			}
		}
		#endregion

		#region Deault defined Series Styles
		/// <summary>
		/// This holds the default series styles for each ordinal location
		/// in a chart collection (regardless of the size of the collection;  they are cycled through).
		/// </summary>
		internal Style [] DefaultSeriesStyles
		{
			get{ return _defaultSeriesStyles; }
		}

		/// <summary>
		/// This allows the user to choose colors by 'stock' types of group color.  This avoids using
		/// a color directly or a stock color for each series in a collection.  The selections are based
		/// in the 'Palette' Selection type
		/// </summary>
		public ColorPalette ColorPalette
		{
			get { return _colorPalette;}
			set
			{
				// Custom is reached only through SetCustomColorPalette, which supplies the
				// colours.
				if( value == ColorPalette.Custom )
					throw new ArgumentException("Can not set ColourPalette to Custom. Use SetCustomColorPalette instead");
				_colorPalette = value; 
				// Changing the palette replaces styles loaded from a theme's seriesstyles element.
				_defaultSeriesStyles = Globals.GetDefaultStyles( _colorPalette );
			}
		}

		/// <summary>
		/// Allow user to set a custom color palette, using an array of colors. This method will use those colors
		/// for both the border and the fill of the shape. The method sets the ColorPalette to
		/// Custom.
		/// </summary>
		/// <param name="colors">A Color array of atleast size atleast 1.</param>
		public void SetCustomColorPalette( Color [] colors )
		{
			SetCustomColorPalette( colors, null );
		}
        
		/// <summary>
		/// Allow users to set a custom set of colors for both border and fill. This method can set the border color
		/// and the fill color for the shape. This gives greater control over the look and feel of the plot.
		/// The method sets the ColorPalette to Custom.
		/// </summary>
		/// <param name="lineColors">The custom border colors that will be used for the plot</param>
		/// <param name="fillColors">The corresponding fill colors for this plot. This make take a null value, in which
		/// case the border colors are used for the fill as well.</param>
		public void SetCustomColorPalette( Color [] lineColors, Color [] fillColors )
		{
			if( lineColors == null )
				throw new ArgumentNullException("Must supply line colors array");
			// A null fill array means each fill uses the line colour.
			if( fillColors != null && lineColors.Length != fillColors.Length )
				throw new ArgumentException("Number of colors in line and fill arrays must match");
            
			_defaultSeriesStyles = new Style[lineColors.Length];
			for( int i = 0; i < lineColors.Length; i++ )
			{
				// Each style gets line width 2 and no parent style.
				_defaultSeriesStyles[i] = new Style( null, lineColors[i], Globals.DefaultSeriesLineWidth, 
					lineColors[i], fillColors != null? fillColors[i]: lineColors[i]);
			}
			_colorPalette = ColorPalette.Custom;
		}
		#endregion

		#region Custom Rectangle
		/// <summary>
		/// This is the rectangle for custom plot
		/// </summary>
		public Rectangle CustomRectangle
		{
			get
			{
				return _customRect;
			}
			set
			{
				_customRect = value;
			}
		}
		#endregion

		#region Data Binding
		/// <summary>
		/// This method binds the chart to the data source.
		/// </summary>
		public void DataBind()
		{
			IDataProviderBase provider = null;

			// Only DataSet sources are accepted; any other object, including null, throws.
			if( _dataSource is DataSet )
			{
				provider = new DataSetProvider( this, _dataSource as DataSet );
			}

			if( provider == null )
			{
				throw new ArgumentException( Globals.StringManager.GetString( "unknownDataTypePassedToBind" ) );
			}

			provider.Bind();
		}

		/// <summary>
		/// This property gets and sets the data source.
		/// </summary>
		public object DataSource
		{
			get{ return _dataSource; }
			set { _dataSource = value; }
		}
		#endregion

		#region Collections
		/// <summary>
		/// Gets a collection of series objects contained in this chart
		/// </summary>
		public SeriesCollection Series
		{
			get{ return _seriesCollection; }
		}
		#endregion
	}
}
