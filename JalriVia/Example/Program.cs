using System;
using System.Windows.Forms;
using JalriVia;

namespace ChartExample
{
	/// <summary>
	/// Opens a window with a bar chart of a few points in a FormChartControl.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			FormChartControl chart = new FormChartControl();
			chart.Dock = DockStyle.Fill;
			chart.Header.Text = "Sessions per day";
			chart.Series[0].Type = ChartType.Bar;
			chart.Series[0].Data.Add(new DataPoint(3, "Mon"));
			chart.Series[0].Data.Add(new DataPoint(5, "Tue"));
			chart.Series[0].Data.Add(new DataPoint(2, "Wed"));

			Form form = new Form();
			form.Text = "JalriVia example";
			form.ClientSize = new System.Drawing.Size(400, 300);
			form.Controls.Add(chart);
			Application.Run(form);
		}
	}
}
