namespace JalriVia
{
	/// <summary>
	/// Arguments passed to the X axis label format event.
	/// </summary>
	public class XLabelFormatArgs
	{
		/// <summary>
		/// Holds the label text the handler may replace.
		/// </summary>
		private string _label;

		internal XLabelFormatArgs( string label )
		{
			// Starts as the data point's own label.
			_label = label;
		}

		/// <summary>
		/// Gets or sets the label text
		/// </summary>
		public string Label
		{
			get{ return _label; }
			set{ _label = value; }
		}
	}
}
