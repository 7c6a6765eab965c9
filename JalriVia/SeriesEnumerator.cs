/*
 * Wraps a non-generic enumerator and exposes its current item typed as Series; MoveNext and Reset
 * go straight to the inner enumerator.
 */
using System.Collections;

namespace JalriVia
{
	/// <summary>
	/// Summary description for SeriesEnumerator.
	/// </summary>
	public class SeriesEnumerator : IEnumerator
	{
        private SeriesEnumerator()
		{
		}

		public SeriesEnumerator( IEnumerator collectionEnumerator )
		{
			this._myCollectionEnumerator = collectionEnumerator;
		}

		object IEnumerator.Current
		{
			get
			{
				return this._myCollectionEnumerator.Current;
			}
		}

		public Series Current
		{
			get
			{
				// The cast throws InvalidCastException if the inner enumerator yields anything
				// that is not a Series.
				return (Series) this._myCollectionEnumerator.Current;
			}
		}


		public bool MoveNext()
		{
			return this._myCollectionEnumerator.MoveNext();
		}


		public void Reset()
		{
			this._myCollectionEnumerator.Reset();
		}

		private IEnumerator _myCollectionEnumerator;

	}
}
