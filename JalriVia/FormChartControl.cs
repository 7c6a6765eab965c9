/*
 * A Windows Forms user control that hands all charting to a private ChartEngine, which it creates
 * in its constructor. Painting gives the engine the Graphics object and the client rectangle, and
 * resizing forces an immediate repaint. Every public member forwards straight to the engine. The
 * style, axis, legend, header, shadow and series properties have only getters, so callers change
 * them through the objects they return. Data reaches the chart by setting DataSource and calling
 * DataBind.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace JalriVia
{
	[Designer(typeof(JalriVia.Design.FormChartControlDesigner))]
	public class FormChartControl : System.Windows.Forms.UserControl, IChartVisualProperties, IDataProviderTarget, ISeriesProvider
	{
        public FormChartControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Chart specific stuff
			_engine = new ChartEngine();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			// 
			// Chart
			// 
			this.Name = "Chart";
		}
		#endregion

		protected override void OnResize(EventArgs e)
		{
			// Invalidate marks the whole control dirty and Update paints it at once, so the chart
			// is redrawn for the new size without waiting for a later paint message.
			this.Invalidate();
			this.Update();
			base.OnResize(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			// Base painting runs first, then the engine draws over it inside the client rectangle,
			// which excludes the control's borders.
			_engine.Draw( e.Graphics, this.ClientRectangle );
		}		       
       
		#region ChartVisualProperties interface

		// Automapped Public Properties
		public string LabelColumnName
		{
			get{ return _engine.LabelColumnName; }
			set{ _engine.LabelColumnName = value; }
		}
		public Style CanvasStyle
		{
			get{ return _engine.CanvasStyle;}
		}
		public Style AxisStyle
		{
			get{ return _engine.AxisStyle; }
		}
		public Style ChartStyle
		{
			get{ return _engine.ChartStyle;	}
		}
		public Style DataLabelStyle
		{
			get{ return _engine.DataLabelStyle;	}
		}
		public Axis XAxis
		{
			get{ return _engine.XAxis; }
		}
		public Axis YAxis
		{
			get{ return _engine.YAxis; }
		}
		public Axis SecondaryYAxis
		{
			get{ return _engine.SecondaryYAxis; }
		}
		public Legend Legend
		{
			get{ return _engine.Legend; }                           
		}
		public Header Header
		{
			get{ return _engine.Header; }
		}
		public Rectangle CustomRectangle
		{
			get{ return _engine.CustomRectangle; }
			set{ _engine.CustomRectangle = value; }
		}

		public int Padding
		{
			get{ return _engine.Padding; }
			set{ _engine.Padding = value; }
		}

		public float BarWidth
		{
			get { return _engine.BarWidth;	}
			set { _engine.BarWidth = value; }
		}

		public string DataLabelFormat
		{
			get{ return _engine.DataLabelFormat; }
			set{ _engine.DataLabelFormat = value; }
		}

		public bool ShowDataLabel
		{
			get{ return _engine.ShowDataLabel; }
			set{ _engine.ShowDataLabel = value; }
		}

		public VerticalAlign DataLabelAlignment
		{
			get{ return _engine.DataLabelAlignment; }
			set{ _engine.DataLabelAlignment = value; }
		}

		public bool DataPointsUseSeriesColors
		{
			get{ return _engine.DataPointsUseSeriesColors; }
			set{ _engine.DataPointsUseSeriesColors = value; }
		}

		public Shadow Shadow
		{
			get{ return _engine.Shadow; }
		}

		public ColorPalette ColorPalette
		{
			get{ return _engine.ColorPalette; }
			set{ _engine.ColorPalette = value; }
		}

		public Theme Theme
		{
			get{ return _engine.Theme; }
			set{ _engine.Theme = value; }
		}

		/// <summary>
		/// Both theme overloads, XML text or a stream, pass their argument to the engine unchanged.
		/// </summary>
		public void ApplyCustomTheme( string xml )
		{
			this._engine.ApplyCustomTheme( xml );
		}

		public void ApplyCustomTheme( Stream xmlStream )
		{
			this._engine.ApplyCustomTheme( xmlStream );
		}

		public void SetCustomColorPalette( Color[] colors )
		{
			this._engine.SetCustomColorPalette( colors );
		}			

		public void SetCustomColorPalette( Color[] lineColors, Color[] fillColors )
		{
			this._engine.SetCustomColorPalette(	lineColors, fillColors );
		}

		#endregion

		#region IDataProviderTarget Interface
		public void DataBind()
		{
			this._engine.DataBind();			
		}

		public object DataSource
		{
			get{ return _engine.DataSource; }
			set{ _engine.DataSource = value; }
		}
		#endregion IDataProviderTarget 

		#region ISeriesProvider Members
		/// <summary>
		/// Returns the engine's SeriesCollection; reading a missing index creates that series when
		/// the collection was built with a chart.
		/// </summary>
		public SeriesCollection Series
		{
			get{ return _engine.Series; }
		}
		#endregion

		private ChartEngine _engine;
	}
}
