namespace JalriVia
{
	/// <summary>
	/// Arguments passed to the Y axis label format event.
	/// </summary>
	public class YLabelFormatArgs
	{
		private double _value;
		/// <summary>
		/// Preformatted text of Value; handlers may replace it.
		/// </summary>
		private string _label;

		internal YLabelFormatArgs( string svalue, double value )
		{
			_label = svalue;
			// The rounded numeric value behind the label, kept read-only.
			_value = value;
		}

		/// <summary>
		/// Gets or sets the label text
		/// </summary>
		public string Label
		{
			get{ return _label; }
			set{ _label = value; }
		}

		/// <summary>
		/// Gets the value the label is made for
		/// </summary>
		public double Value
		{
			get{ return _value; }
		}
	}
}
