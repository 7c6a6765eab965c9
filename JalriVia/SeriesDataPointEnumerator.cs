using System;
using System.Collections;
using System.Globalization;

namespace JalriVia
{	
	/// <summary>
	/// Enumerator class.
	/// </summary>
	public class SeriesDataPointEnumerator : IEnumerator
	{
		Series _series;
		int _index;
		
		internal SeriesDataPointEnumerator(Series series)
		{
			_series = series;
			_index = -1;
		}

		/// <summary>
		/// Returns true until it gets to the end.
		/// </summary>
		public bool MoveNext()
		{
			// Count is read on every call, so the walk follows the series if it changes in
			// between.
			if(_index < _series.Count - 1)
			{
				_index++;
				return true;
			}

			return false;
		}
		
		object IEnumerator.Current 
		{ 
			get 
			{ 
				// Reading Current before MoveNext or after the end throws instead of returning a
				// point.
				if(_index < 0 || _index >= _series.Count)
				{
					throw new InvalidOperationException(Globals.StringManager.GetString("enumeratorOutOfRange", CultureInfo.CurrentUICulture));	
				}

				return _series[_index];
			} 
		}
		
		/// <summary>
		/// Gets the current element in the collection.
		/// </summary>
		public DataPoint Current
		{ 
			get 
			{
				if(_index < 0 || _index >= _series.Count)
				{
					throw new InvalidOperationException(Globals.StringManager.GetString("enumeratorOutOfRange", CultureInfo.CurrentUICulture));	
				}
				
				return _series[_index];
			} 
		}

		/// <summary>
		/// Sets the enumerator to its initial position, which is before the first element in the collection.
		/// </summary>
		public void Reset()
		{
			_index = -1;
		}
	}
}
