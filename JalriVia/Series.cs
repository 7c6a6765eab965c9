/*
 * Holds one named data series of a chart: its points, its style, its axis group and a renderer
 * object chosen by chart type. The owning ChartEngine supplies the parent and default styles.
 * Setting Type builds the renderer by reflection, and DataPointCollection asks that same renderer
 * to Validate points. Bind must run after the points are added: it assigns point styles, computes
 * the total and the extremes of both values, seeds the axis range and marks the data valid. Until
 * then Count, the indexer, Total and the min/max properties throw InvalidOperationException.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Globalization;

namespace JalriVia
{
	/// <summary>
	/// Summary description for Series.
	/// </summary>
	public class Series
	{
		public const int MaxGroups = 2;
		/// <summary>
		/// This sizes the minimum and maximum arrays: slot 0 tracks Value and slot 1 tracks Value2.
		/// </summary>
		public const int MaxValuesInDataPoint = 2;

		public enum AxisGroup
		{
			FirstGroup,
			SecondGroup
		};

		#region Public properties

		public string Name
		{
			get { return _seriesName; }
			set { _seriesName = value; }
		}

		public int Count
		{
			get 
			{
				if( ! _dataValid )
					throw new InvalidOperationException( Globals.StringManager.GetString( "seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture ) );
				return Data.Count;
			}
		}

		public DataPoint this[ int index ]
		{
			get
			{
				if( ! _dataValid )
					throw new InvalidOperationException( Globals.StringManager.GetString( "seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture ) );

				if( index < 0 || index >= Count )
					throw new ArgumentOutOfRangeException( "index", Globals.StringManager.GetString( "indexOutOfRange", CultureInfo.CurrentUICulture ) );

				return Data[ index ];
			}
		}

		public Style Style
		{
			get{ return _style; }
			set{ _style = value; }
		}

		public ChartType Type
		{
			get{ return _type;	}
			set
			{
				// The renderer is built before _type is stored, so if creation throws, both the
				// type and the renderer stay as they were.
				_chartRenderer = this.CreateChart(value);
				_type = value;	
			}
		}

		public CoordinateSystem CoordinateSystem
		{
			get{ return _chartRenderer.CoordinateSystem; }
		}

		public DataProviderColumnNames DataProviderColumnNames
		{
			get{ return _providerNames; }
		}

		public DataPointCollection Data
		{
			get{ return _dataCollection; }
		}

		public AxisGroup Group
		{
			get{ return _axisGroup;	}
			set{ _axisGroup = value; }
		}

		public int SeriesIndex
		{
			get{ return _seriesIndex;}
		}

		public double Total
		{
			get
			{
				if( ! _dataValid )
					throw new InvalidOperationException( Globals.StringManager.GetString( "seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture ) );
				return this._total;
			}
		}
		
		public double MinValue
		{
			get
			{
				if( ! _dataValid )
					throw new InvalidOperationException( Globals.StringManager.GetString( "seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture ) );
				return this._minimum[ 0 ];
			}
		}

		public double MaxValue
		{
			get
			{
				if( ! _dataValid )
					throw new InvalidOperationException( Globals.StringManager.GetString( "seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture ) );
				return this._maximum[ 0 ];
			}
		}

		public double MinValue2
		{
			get
			{
				if( ! _dataValid )
					throw new InvalidOperationException( Globals.StringManager.GetString( "seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture ) );
				return this._minimum[ 1 ];
			}
		}

		public double MaxValue2
		{
			get
			{
				if( ! _dataValid )
					throw new InvalidOperationException( Globals.StringManager.GetString( "seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture ) );
				return this._maximum[ 1 ];
			}
		}

		public double AxisMinValue
		{
			get { return _axisMinimum; }
			set { this._axisMinimum = value; }
		}

		public double AxisMaxValue
		{
			get { return _axisMaximum;	}
			set { this._axisMaximum = value; }
		}

		public double AxisRange
		{
			// This can be negative: after Bind on an empty series the minimum is Double.MaxValue
			// and the maximum is Double.MinValue.
			get { return this.AxisMaxValue - this.AxisMinValue; }
		}

		public double AxisStep
		{
			get{ return _axisStep; }
			set{ this._axisStep = value; }
		}

		internal BaseChart ChartRenderer
		{
			get{ return _chartRenderer; }
		}


		#endregion

		public Series( ChartEngine ownerChart, int index )
		{
			_dataCollection = new DataPointCollection( this );
			_providerNames = new DataProviderColumnNames();
			// The style copies the default style picked by index modulo the array length, so with
			// twelve defaults series 13 takes style 1. Its unset properties fall back to the
			// chart's canvas style.
			_style = new Style( ownerChart.CanvasStyle, ownerChart.DefaultSeriesStyles[ index % ownerChart.DefaultSeriesStyles.Length ] );
			_seriesName = "Series " + index.ToString( System.Globalization.CultureInfo.CurrentCulture );
			_seriesIndex = index;
			_chart = ownerChart;
			this._axisGroup = AxisGroup.FirstGroup;
			this._axisMinimum = 0.0;
			this._axisMaximum = 0.0;
			this._axisStep = 0.0;
			this._total = 0.0;
			this._dataValid = false;
			// Type is set last because its setter creates the renderer, which receives this series
			// and _chart, so _chart must already be assigned.
			this.Type = ChartType.Line;
		}

		public void SetAutoAxisValues( double min, double max, double step )
		{
			this._axisMinimum = min;
			this._axisMaximum = max;
			this._axisStep = step;
		}

		public void Bind()
		{
			this._total = 0.0;
			// The seeds are the extreme doubles, so the first point replaces them. Double.MinValue
			// is the most negative double, not the smallest positive one.
			this._minimum[ 0 ] = Double.MaxValue;
			this._maximum[ 0 ] = Double.MinValue;
			this._minimum[ 1 ] = Double.MaxValue;
			this._maximum[ 1 ] = Double.MinValue;

			int i = 0;
			// When the chart asks for it, each point gets a new style copied from the default
			// styles by its position, cycling when there are more points than styles. Because that
			// style differs from the series style, data.Bind keeps it.
			foreach( DataPoint data in this.Data )
			{
				// give data point the alernative series color here
				if( this._chart.DataPointsUseSeriesColors ) 
					data.Style = new Style( _chart.CanvasStyle, _chart.DefaultSeriesStyles[ i % _chart.DefaultSeriesStyles.Length ] );

				// do the bind
				data.Bind( this );
				
				// totals and extreme values
				this._total += data.Value;
				// Example: Values 3, -1 and 5 give Total 7, MinValue -1 and MaxValue 5. Every
				// point's Value is added whether or not the point is flagged IsNull.
				this._minimum[ 0 ] = Math.Min( this._minimum[ 0 ], data.Value );
				this._maximum[ 0 ] = Math.Max( this._maximum[ 0 ], data.Value );
				this._minimum[ 1 ] = Math.Min( this._minimum[ 1 ], data.Value2 );
				this._maximum[ 1 ] = Math.Max( this._maximum[ 1 ], data.Value2 );
				i++;
			}

			// Set the axis info 

			this._axisMinimum = this._minimum[ 0 ];
			// Only Value sets the axis range, and AxisStep is left as it was. Calling
			// SetAutoAxisValues after Bind replaces all three.
			this._axisMaximum = this._maximum[ 0 ];

			_dataValid = true;
		}

		public void Draw( Graphics g, Rectangle rect )
		{
			this._chartRenderer.Draw( g, rect );
		}

		public void DrawLabels( Graphics g,Rectangle rect )
		{
			this._chartRenderer.DrawLabels( g, rect );
		}

		// Particular chart renderer
		private BaseChart CreateChart( ChartType type )
		{
			// Create the actual chart.
			Assembly execAssem = Assembly.GetExecutingAssembly();
			// A ChartType member maps by name onto a class in JalriVia.Charts, for example Bar
			// maps to JalriVia.Charts.Bar. Renaming either one breaks creation.
			string chartTypeName = "JalriVia.Charts." + type.ToString();
			try
			{
				// GetType returns null for a missing class; the GetConstructor call then throws,
				// and the catch below wraps that as well.
				Type chartType = execAssem.GetType( chartTypeName );
				Type[] paramTypes = { typeof( ChartEngine ), typeof( Series ) };

				ConstructorInfo constructorInfo;
				// Only a public instance constructor taking exactly (ChartEngine, Series) is
				// accepted.
				constructorInfo = chartType.GetConstructor( BindingFlags.Instance | BindingFlags.Public, 
					null,
					CallingConventions.HasThis,
					paramTypes,
					null );
				if( constructorInfo == null )
					throw new InvalidOperationException( Globals.StringManager.GetString( "createChart_CanNotFindType", CultureInfo.CurrentUICulture ) );
				object chartObj = null;

				Object[] paramObjects = { this._chart, this };
				chartObj = constructorInfo.Invoke( paramObjects );
				if( chartObj == null )
					throw new InvalidOperationException( Globals.StringManager.GetString( "createChart_CanNotInvokeConstructor", CultureInfo.CurrentUICulture ) );
				BaseChart chart = chartObj as BaseChart;
				if( chart == null  )
					throw new InvalidOperationException( Globals.StringManager.GetString( "createChart_GivenTypeIsNotChartType", CultureInfo.CurrentUICulture ) );
				return chart;
			}
			catch( Exception ex )
			{
				// Every failure, including the InvalidOperationExceptions thrown above, is
				// rethrown as one InvalidOperationException carrying the original as its inner
				// exception.
				throw new InvalidOperationException( Globals.StringManager.GetString( "createChart_exceptionCreatingChart", CultureInfo.CurrentUICulture ), ex );
			}
		}

		#region Private Members
		private ChartEngine		_chart;
		private ChartType		_type;
		private Style			_style;
		private DataProviderColumnNames _providerNames;
		private string			_seriesName;
		/// <summary>
		/// Only Bind sets this true. Total and the extremes are computed there and are not
		/// recomputed when points change, while Count reads the collection directly.
		/// </summary>
		private bool			_dataValid;
		private double[]		_minimum = new double[ MaxValuesInDataPoint ];
		private double[]		_maximum = new double[ MaxValuesInDataPoint ];
		private double			_axisMinimum;
		private double			_axisMaximum;
		private double			_axisStep;
		private double			_total;
		private DataPointCollection _dataCollection;
		private BaseChart		_chartRenderer;
		private AxisGroup		_axisGroup;
		private int				_seriesIndex;
		#endregion


	}
}
