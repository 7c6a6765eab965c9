/*
 * Copies rows from the first table of a DataSet into the series of a ChartEngine. Bind first
 * checks that the chart has at least one series and that every series shares the coordinate system
 * of series 0. It then sets the header text to the table name and fills each series in turn. Each
 * row becomes one DataPoint per series, built from the label, value and optional style columns
 * named in that series' DataProviderColumnNames. The static helpers each read one cell and rethrow
 * cast failures with the column name in the message.
 */
using System;
using System.Data;
using System.Globalization;
using System.Drawing;


namespace JalriVia.Providers
{
	/// <summary>
	/// Summary description for DataSetProvider.
	/// </summary>
	public class DataSetProvider : IDataProviderBase
	{
		public DataSetProvider( ChartEngine chart, DataSet dataSource )
		{
			this._chart = chart;
			this._dataSource = dataSource;
		}

		public void Bind()
		{
			// With no series there would be nothing to fill and no series 0 to compare against.
			if( this._chart.Series.Count < 1 )
				throw new InvalidOperationException( Globals.StringManager.GetString( "expectingAtLeasteOnSeriesForChart", CultureInfo.CurrentUICulture ) );
			// can't mix chart types in the same series(YET!)
			CoordinateSystem coordSys = this._chart.Series[ 0 ].CoordinateSystem;
			foreach( Series series in this._chart.Series )
			{
				if( coordSys != series.CoordinateSystem )
					throw new InvalidOperationException( Globals.StringManager.GetString( "unableToMixChartsWithDifferentCoordinateSystems", CultureInfo.CurrentUICulture ) );				
			}
			
			// Get the header
			this.BindHeader();

			// get the series
			this.BindSeriesCollection();
		}

		private void BindHeader()
		{
			// Only table 0 is used, both here and for the rows, and an empty DataSet makes
			// Tables[0] throw.
			_chart.Header.Text = this._dataSource.Tables[ 0 ].TableName;
		}

		private void BindSeriesCollection()
		{
			foreach( Series series in _chart.Series )
			{
				this.BindSeries( series );
			}
		}
		
		/// <summary>
		/// Points are appended to s.Data without clearing it first, so binding the same series
		/// twice adds a second set of points.
		/// </summary>
		public void BindSeries( Series s )
		{
			// A series without its own label column falls back to the chart-wide LabelColumnName,
			// which is copied into the series so later binds reuse it.
			if( s.DataProviderColumnNames.Label == null )
			{
				if( this._chart.LabelColumnName == null )
					throw new ArgumentNullException( "LabelColumnName", Globals.StringManager.GetString( "propertyNotSetBeforeCallingBind", CultureInfo.CurrentUICulture ) );
				s.DataProviderColumnNames.Label = this._chart.LabelColumnName;
			}

			if( s.DataProviderColumnNames.Value == null )
				throw new ArgumentNullException( "ValueColumnName", Globals.StringManager.GetString( "propertyNotSetBeforeCallingBind", CultureInfo.CurrentUICulture ) );

			// With colour or width columns each point gets a style of its own, inheriting the series
			// style, so every row keeps its own colours; without them it shares the series style.
			bool ownStyle = s.DataProviderColumnNames.FillColor != null || s.DataProviderColumnNames.FillColorAlternative != null
				|| s.DataProviderColumnNames.LineColor != null || s.DataProviderColumnNames.LineWidth != null;

			foreach( DataRow row in _dataSource.Tables[ 0 ].Rows )
			{
				DataPoint point = new DataPoint();
				// A null value yields a point with IsNull set and every other column skipped, so
				// the point count still equals the row count.
				if( row.IsNull( s.DataProviderColumnNames.Value ) )
				{
					point.IsNull = true;
				}
				else
				{
					point.IsNull = false;
					point.Label = GetValue( row, s.DataProviderColumnNames.Label );
					point.Value = GetDouble( row, s.DataProviderColumnNames.Value );
					// Value2, Top and Bottom are optional: an unset column name or a DBNull cell
					// gives 0.0.
					point.Value2 = GetDouble( row, s.DataProviderColumnNames.Value2, 0.0 );
					point.Top = GetDouble( row, s.DataProviderColumnNames.Top, 0.0 ); 
					point.Bottom = GetDouble( row, s.DataProviderColumnNames.Bottom, 0.0 ); 
					// When the style is shared, every style column name is null, so the four
					// assignments below write the series' own values back and change nothing.
					point.Style = ownStyle ? new Style( s.Style ) : s.Style;
					point.Style.FillColor = GetColor( row, s.DataProviderColumnNames.FillColor, s.Style.FillColor );
					point.Style.FillColorAlternate = GetColor( row, s.DataProviderColumnNames.FillColorAlternative, s.Style.FillColorAlternate );
					point.Style.LineColor = GetColor( row, s.DataProviderColumnNames.LineColor, s.Style.LineColor );
					// The width is read as a double and narrowed to float; with no width column
					// the series width is kept.
					point.Style.LineWidth = (float) GetDouble( row, s.DataProviderColumnNames.LineWidth, s.Style.LineWidth );
				}
				s.Data.Add( point );
			}
		}

		/// <summary>
		/// An unknown column name raises ArgumentException from the DataRow indexer, and that
		/// exception is not caught here.
		/// </summary>
		private static string GetValue( DataRow row, string columnName )
		{	
			try
			{
				object val = row[ columnName ];
				// DBNull is not null, so a DBNull label becomes an empty string.
				if( val != null )
					return Convert.ToString( val, CultureInfo.CurrentCulture );
			}
			catch( InvalidCastException ex )
			{
				string message = Globals.StringManager.GetString( "canNotResolveLableColumnName", CultureInfo.CurrentUICulture );
                message = string.Format( CultureInfo.CurrentCulture, message, columnName );
                throw new InvalidCastException( message, ex );
			}
			return "";
		}

		/// <summary>
		/// Reads the required value column. Strings are parsed with the current culture, so "3,5"
		/// gives 3.5 under a culture that uses a comma as its decimal separator. A non-numeric
		/// string raises FormatException, which passes through without the column name.
		/// </summary>
		private static double GetDouble( DataRow row, string columnName )
		{
			try
			{
				object val = row[ columnName ];
				if( val != null )
					return Convert.ToDouble( val, CultureInfo.CurrentCulture );
			}
			catch( InvalidCastException ex )
			{
				string message = Globals.StringManager.GetString( "canNotConvertValueInColumnToFloat", CultureInfo.CurrentUICulture );
				message = String.Format( CultureInfo.CurrentCulture, message, columnName );
				throw new InvalidCastException( message, ex );
			}
			return 0;
		}

		/// <summary>
		/// A null column name skips the row lookup entirely and returns defaultValue.
		/// </summary>
		private static double GetDouble( DataRow row, string columnName, double defaultValue )
		{
			if( columnName != null )
			{
				try
				{
					object val = row[ columnName ];
					// A DBNull in an optional column gives the default value.
					if( val != null && val != DBNull.Value )
						return Convert.ToDouble( val, CultureInfo.CurrentCulture );
				}
				catch( InvalidCastException ex )
				{
					string message = Globals.StringManager.GetString( "canNotConvertValueInColumnToFloat", CultureInfo.CurrentUICulture );
					message = String.Format( CultureInfo.CurrentCulture, message, columnName );
					throw new InvalidCastException( message, ex );
				}
			}
			return defaultValue;
		}

		/// <summary>
		/// Reads an optional colour column by unboxing the cell; a null column name returns
		/// defaultColor without touching the row.
		/// </summary>
		private static Color GetColor( DataRow row, string columnName, Color defaultColor )
		{
			if( columnName != null )
			{
				try
				{
					object val = row[ columnName ];
					// The column has to hold Color objects; names or numbers throw
					// InvalidCastException. A DBNull gives the default colour.
					if( val != null && val != DBNull.Value )
						return (Color) val;
				}
				catch( InvalidCastException ex )
				{
					string message = Globals.StringManager.GetString( "canNotConvertValueInColumnToColor", CultureInfo.CurrentUICulture );
					message = string.Format( CultureInfo.CurrentCulture, message, columnName );
					throw new InvalidCastException( message, ex );
				}
			}
			return defaultColor;
		}

		private DataSet _dataSource;
		private ChartEngine _chart;

	}
}
