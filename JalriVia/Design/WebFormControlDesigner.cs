/*
 * The first time the designer renders design-time HTML, it gives a web chart five random bar
 * points labelled by weekday, then returns the base designer's markup.
 */
using System;
using System.Web.UI.Design;
using System.ComponentModel;


namespace JalriVia.Design
{
	/// <summary>
	/// Summary description for WebFormControlDesigner.
	/// </summary>
	public class WebFormControlDesigner : ControlDesigner
	{
		private bool _getDesignTimeHtmlCalled = false;
        public WebFormControlDesigner()
		{
		}


		public override string GetDesignTimeHtml()
		{
			// Without the flag, each repeated render would append another five points to series 0.
			if( !_getDesignTimeHtmlCalled )
			{
				_getDesignTimeHtmlCalled = true;

				// Any other component type still gets the base HTML, just without sample data.
				WebChartControl ctrl = this.Component as WebChartControl;
				if( ctrl != null ) 
				{
					System.Random rand = new System.Random();
					string[] categories = new string[] {"Mon","Tue","Wed","Thur","Fri"};
					ctrl.Series[ 0 ].Type = ChartType.Bar;
					ctrl.Series[ 0 ].Style.Type = Style.FillType.GradientVertical;
					for( int i = 0; i < 5; i++ )
						ctrl.Series[ 0 ].Data.Add( new DataPoint( rand.NextDouble() * 100, categories[ i ] ) );
				}
			}
			return base.GetDesignTimeHtml ();
		}
	}
}
