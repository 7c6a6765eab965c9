/*
 * Holds one chart value, with an optional second value and a label, and the collection a Series
 * keeps its points in. A point's colours live in a Style that is created on first use, so a
 * constructor that sets a colour gives the point its own Style. Series.Bind later calls Bind,
 * which hands points without their own Style the series Style object. The collection passes each
 * point stored through its indexer, Add or Insert to the series renderer's Validate before storing
 * it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Web.UI;
using System.Web;

namespace JalriVia
{
	public class DataPoint
	{
		private string _label;
		private double _val1;
		private double _val2;
		private double _top;
		private double _bottom;
		private bool   _isNull;

		private Style _style;
		
		public DataPoint()
		{
			// The parameterless constructor is the only one that leaves the point flagged IsNull;
			// every other constructor clears the flag after setting values.
			_isNull = true;
		}
	
		public DataPoint(double val)
		{ 
			Value = val;
			_isNull = false;
		}
	
		public DataPoint(double val1, double val2)
		{ 
			Value = val1;
			Value2 = val2;
			_isNull = false;
		}
	
		public DataPoint(double val, string label)
		{ 
			Value = val;
			Label = label;
			_isNull = false;
		}
	
		public DataPoint(double val1, double val2, string label)
		{ 
			Value = val1;
			Value2 = val2;
			Label = label;
			_isNull = false;
		}
	
		public DataPoint(double val, string label, Color fillColor)
		{ 
			Value = val;
			Label = label;
			FillColor = fillColor;
			_isNull = false;
		}
	
		public DataPoint(double val1, double val2, string label, Color fillColor)
		{ 
			Value = val1;
			Value2 = val2;
			Label = label;
			FillColor = fillColor;
			_isNull = false;
		}
	
		public DataPoint(double val, string label, 
			Color fillColor, Color fillColorAlternative, Color lineColor)
		{ 
			Value = val;
			Label = label;
			FillColor = fillColor;
			FillColorAlternate = fillColorAlternative;
			LineColor = lineColor;
			_isNull = false;
		}

		public DataPoint(double val1, double val2, string label, 
			Color fillColor, Color fillColorAlternative, Color lineColor)
		{ 
			Value = val1;
			Value2 = val2;
			Label = label;
			FillColor = fillColor;
			FillColorAlternate = fillColorAlternative;
			LineColor = lineColor;
			_isNull = false;
		}

		// only bind if this point has different styles
		// if so then use them otherwise reuse the series style
		internal void Bind(Series series)
		{
			// A point with no Style, or one that already shares the series Style, is given the
			// series Style object itself rather than a copy, so later changes to the series Style
			// show on it. A point with any other Style keeps it.
			if(_style == null || _style == series.Style)
				_style = series.Style;
		}
		
		/// <summary>
		/// Becomes true once any Style is assigned, and reading any colour property counts, since
		/// the Style getter creates one on demand.
		/// </summary>
		internal bool HasStyle {get { return null != this._style; }} 
	
		public string	Label			{ get { return _label;	   }	 set { _label = value;   }}
		public double	Value			{ get { return _val1;	   }	 set { _val1 = value;			}}
		public double	Value2			{ get { return _val2;	   }	 set { _val2 = value;			}}
		public double	Top				{ get { return _top; }		 set { _top = value;			}}
		public double	Bottom			{ get { return _bottom;	}	 set { _bottom = value;			}}
	
		internal Style	Style
		{ 
			get
			{
				// The Style created here has no parent, so its unset properties return Style's
				// built-in defaults rather than the series values.
				if (_style == null)
					_style = new Style();

				return _style;
			}			
			set
			{
					_style = value;
			}	
		}
	
		public Color FillColorAlternate {get { return Style.FillColorAlternate; }	set { Style.FillColorAlternate = value;}}
		public Color FillColor {get { return Style.FillColor; }	set { Style.FillColor = value;}}
		public Color LineColor {get { return Style.LineColor; }	set { Style.LineColor = value;}}
		public bool IsNull			{ get {return _isNull;} set {_isNull = value;} }
	}

	public class DataPointCollection : CollectionBase
	{
		private Series _series;

		internal DataPointCollection(Series s)
		{
			_series = s;
		}

		public DataPoint this[int index]
		{
			get{if(index < 0 || index >= this.Count)
				   throw new ArgumentOutOfRangeException("index", 
					   Globals.StringManager.GetString("indexOutOfRange", 
					                CultureInfo.CurrentUICulture));
				   return (DataPoint)this.List[index]; }
			set{if(index < 0 || index >= this.Count)
				   throw new ArgumentOutOfRangeException("index", 
					   Globals.StringManager.GetString("indexOutOfRange", 
					                CultureInfo.CurrentUICulture));
					// Validate runs before the store, so if it throws, the existing entry stays in
					// place.
					_series.ChartRenderer.Validate(value);
				   this.List[index] = value; }
		}

		public int Add(DataPoint value)
		{
			// A null argument is stored as an empty point flagged IsNull; Insert and the indexer
			// do not make this substitution.
			if(value == null)
				value = new DataPoint();
			_series.ChartRenderer.Validate(value);
			return List.Add(value);
		}

		public bool Contains(DataPoint value)
		{
			return List.Contains(value);
		}

		public void Insert(int index, DataPoint value)
		{
			_series.ChartRenderer.Validate(value);
			List.Insert(index, value);
		}		

		public void Remove(DataPoint value)
		{
			List.Remove(value);
		}
		
		public int IndexOf(DataPoint value)
		{
			return List.IndexOf(value);
		}

		public void CopyTo(DataPoint[] array, int index)
		{
			((ICollection)this).CopyTo(array, index);
		}
	}
}
