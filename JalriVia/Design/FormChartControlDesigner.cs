/*
 * Fills a Windows Forms chart with sample data when the designer attaches to it, so the control
 * shows something at design time. Initialize styles the chart area and series 0, then appends five
 * random bar points labelled by weekday.
 */
using System;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing;

namespace JalriVia.Design
{
	/// <summary>
	/// Summary description for FormChartControlDesigner.
	/// </summary>
	public class FormChartControlDesigner : ControlDesigner
	{
		public override void Initialize(System.ComponentModel.IComponent c)
		{
			base.Initialize (c);
			// Only a FormChartControl can use this designer; any other component gets an
			// ArgumentException after base initialization has already run.
			FormChartControl ctrl = c as FormChartControl;
			if( ctrl == null ) 
				throw new System.ArgumentException();

			System.Random rand = new System.Random();
			string[] categories = new string[] {"Mon","Tue","Wed","Thur","Fri"};
			ctrl.ChartStyle.FillColor = System.Drawing.Color.White;
			ctrl.ChartStyle.FillColorAlternate = System.Drawing.Color.Blue;
			ctrl.ChartStyle.Type = Style.FillType.GradientBackwardDiagonal;
			ctrl.Series[ 0 ].Type = ChartType.Bar;
			ctrl.Series[ 0 ].Style.Type = Style.FillType.GradientVertical;
			// NextDouble() times 100 gives each sample value in the range 0 up to but not
			// including 100.
			for( int i = 0; i < 5; i++ )
				ctrl.Series[ 0 ].Data.Add( new DataPoint( rand.NextDouble() * 100, categories[ i ] ) );
		}
	}
}
