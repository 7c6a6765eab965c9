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
		private string _lable;

		internal XLabelFormatArgs( string lable )
		{
			// Starts as the data point's own label.
			_lable = lable;
		}

		/// <summary>
		/// Gets or sets the label text
		/// </summary>
		public string Label
		{
			get{ return _lable; }
			set{ _lable = value; }
		}
	}
}
