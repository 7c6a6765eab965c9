/*
 * Two small contracts: one for objects that bind data, one that exposes a series collection.
 */
namespace JalriVia
{
	public interface IDataProviderBase
	{
		void Bind();
	}

	public interface ISeriesProvider
	{
		SeriesCollection Series {get;}
	}
}
