/*
 * Holds a chart's series in a ListDictionary keyed by integer index. Reading a missing index
 * creates that series, provided the collection was built with a chart. Bind binds every series and
 * records the largest point count, and MaxDataPointCount reports it only after a bind has run.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using System.Globalization;

namespace JalriVia
{

	/// <summary>
	/// This class represents a collection of Series objects that make up the complete Source collection
	/// of a chart
	/// </summary>
	public sealed class SeriesCollection : ICollection
	{
        public SeriesCollection()
		{
			this.chart = null;
			this.collection = new ListDictionary();
			maxNumDataPoints = 0;
			dataValid = false;
		}

		public SeriesCollection( ChartEngine chart )
		{
			this.chart = chart;
			this.collection = new ListDictionary();
			maxNumDataPoints = 0;
			dataValid = false;
		}

		/// <summary>
		/// Indexes are keys, not positions: reading index 5 on an empty collection creates only
		/// series 5, and Count becomes 1.
		/// </summary>
		public Series this[ int series ]
		{
			get
			{   
				if( ! collection.Contains( series ) )
				{
					if( this.chart == null )
						throw new InvalidOperationException( Globals.StringManager.GetString( "seriesCollectionWithNoChartCanOnlyAcceptPremadeSeries", CultureInfo.CurrentUICulture ) ); 
					collection.Add( series, new Series( this.chart, series ) );
				}
				return (Series)this.collection[ series ];
			}
		}

		internal void Add( int index, Series s )
		{
			this.collection.Add( index, s );
		}

		/// <summary>
		/// Example: series with 3 and 7 points give a maximum of 7; with no series the maximum
		/// stays 0.
		/// </summary>
		public void Bind()
		{
			this.maxNumDataPoints = 0;

			foreach( Series s in this )
			{
				s.Bind();
				this.maxNumDataPoints = Math.Max( this.maxNumDataPoints, s.Data.Count );
			}

			this.dataValid = true;
		}	

		public int MaxDataPointCount
		{
			get
			{
				if( ! this.dataValid )
					throw new InvalidOperationException( Globals.StringManager.GetString( "seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture ) );
				return maxNumDataPoints;
			}
		}
	
		#region System.Collections.ICollection implementation
	
		IEnumerator IEnumerable.GetEnumerator()
		{
			// Enumerating a snapshot of the values lets a series be added, for example by the
			// indexer, while a foreach is still running.
			ArrayList list = new ArrayList( this.collection.Values );
			return new SeriesEnumerator(  list.GetEnumerator() );
		}

		/// <summary>
		/// This overload copies DictionaryEntry key-value pairs, while the Series[] overload copies
		/// only the series.
		/// </summary>
		public void CopyTo( Array array, int arrayIndex )
		{
			this.collection.CopyTo(  array, arrayIndex );
		}
	
		public void CopyTo( Series[] array, int arrayIndex )
		{
			this.collection.Values.CopyTo( array, arrayIndex );
		}


		public int Count
		{
            get{ return this.collection.Count; }
		}

		public bool IsSynchronized
		{
			get{ return this.collection.IsSynchronized; }
		}

		public object SyncRoot
		{
			get{ return this.collection.SyncRoot; }
		}

		#endregion

		internal ListDictionary collection;
		private ChartEngine chart;
		
		private bool dataValid;
		private int maxNumDataPoints;
	}
}
