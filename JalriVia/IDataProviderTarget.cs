/*
 * Contract for an object that takes a data source and binds it on DataBind.
 */
using System.Web.UI;

namespace JalriVia
{
	public interface IDataProviderTarget
	{
		void DataBind();
		object DataSource{get;set;}
	}
}
