/*
 * Lays out and paints a chart legend made of colored swatches with text beside them. Entries come
 * from the chart's series: one per series, or, when the first series is a pie, one per data point
 * index. Measure picks the area the legend needs and tells the caller whether the canvas should
 * shrink, as Header does. Draw then fills that area and lays the entries out in columns and rows.
 * Top, Bottom and Custom fit as many columns as the width allows, and the other positions stack
 * entries in one column. A theme XML node can override the position and style, in the same way as
 * for the header.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Xml;

namespace JalriVia
{
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Legend
	{
		/// <summary>
		/// One legend entry: its text, the style for its swatch, and whether the swatch is filled
		/// with the style's line color instead of the style's brush.
		/// </summary>
		struct LabelStylePair
		{
			public string label;
			public Style style;
			public bool solid;
		}

		private bool _visible;
		private Position _position;
		private Style _fill;
		private Rectangle _customRect;

		/// <summary>
		/// Source of the series that become entries and of the padding used in every size
		/// calculation.
		/// </summary>
		ChartEngine _chart;
		
		public Legend(ChartEngine chart)
		{
			this._chart = chart;
			_fill = new Style(_chart.CanvasStyle);
			_customRect = Rectangle.Empty;
			// The starting visibility comes from a global setting, unlike Header, which starts
			// visible.
			this.Visible = Globals.ShowLegendByDefault;
			this.Position = Position.Bottom;
		}

		/// <summary>
		/// Same rules as for the header: the lookup ignores case, a null node does nothing, and a
		/// failure is rethrown as an XmlException.
		/// </summary>
		internal void ApplyThemeFromXmlNode(XmlNode node)
		{
			if(node == null)
				return;

			foreach(XmlNode child in node.ChildNodes)
			{
				try 
				{
					switch(child.Name.ToLower())
					{
						case "position":
							this.Position = (Position)Enum.Parse(typeof(Position), child.InnerText, true);
							break;
						case "style":
							_fill.ApplyThemeFromXmlNode(child);
							break;
						default:
							break;
					}
				} 
				catch(Exception ex) 
				{
					throw new XmlException("Could not process element '" + child.Name + "' value '" + child.InnerText + "'", ex);
				}
			}
		}

		/// <summary>
		/// Reads Series[0], so at least one series must exist; only the first series decides
		/// whether the pie layout is used.
		/// </summary>
		LabelStylePair[] GetLegendItems()
		{
			ArrayList list = new ArrayList();

			if(_chart.Series[0].Type == ChartType.Pie)
			{
				Legend.LabelStylePair legendItem = new Legend.LabelStylePair();

				// For each index, the first series long enough supplies the entry, and break stops
				// at that one. For example, series A with 2 points and B with 4 give entries A0,
				// A1, B2 and B3.
				for(int i = 0; i < _chart.Series.MaxDataPointCount; i++)
				{
					foreach(Series series in _chart.Series)
					{
						if(i < series.Data.Count)
						{
							DataPoint data = series.Data[i];
							legendItem.label = data.Label;
							legendItem.style = data.Style;
							// Pie entries always use the data point's style brush.
							legendItem.solid = false;

							list.Add(legendItem);

							break;
						}
					}
				}
			}
			else
			{
				foreach(Series series in _chart.Series)
				{
					Legend.LabelStylePair legendItem = new Legend.LabelStylePair();
					legendItem.label = series.Name;
					legendItem.style = series.Style;
					// The series' renderer decides whether the swatch is solid.
					legendItem.solid = series.ChartRenderer.RenderLegendAsSolidBrush;

					list.Add(legendItem);
				}
			}

			// The ArrayList is copied into a typed array for the callers.
			LabelStylePair[] items = new LabelStylePair[list.Count];
			list.CopyTo(items);

			return items;
		}

		/// <summary>
		/// Draw
		/// </summary>
		public void Draw(Graphics g, Rectangle legendRect)
		{
			LabelStylePair[] legendItems = GetLegendItems();

			// Find max legend item width; it starts at 1, as the column counts below divide by it
			// even when there are no items and padding is zero.
			int maxWidth = 1;
			foreach(LabelStylePair lsp in legendItems)
			{
				Label l = new Label(lsp.label);
				l.Font = _fill.Font;
				// Each entry needs its text width plus the swatch, the gap after it and padding on
				// both sides.
				maxWidth = Math.Max(maxWidth, l.GetWidth(g) + Globals.LegendBoxSize + Globals.LegendBoxPadding + this._chart.Padding * 2);
			}

			int numCols;
			// For example, a 400-pixel-wide rect with 120-pixel entries gives 3 columns; Left,
			// Right and the corners use a single column.
			switch(_position)
			{
				case Position.Top:
					// At least one column is always used.
					numCols = Math.Max(1, legendRect.Width / maxWidth);
					break;

				case Position.Bottom:
					numCols = Math.Max(1, legendRect.Width / maxWidth);
					break;

				case Position.Custom:
					numCols = Math.Max(1, legendRect.Width / maxWidth);
					// The column count is taken from the custom rectangle first, and then its
					// height is fitted to the rows while its left, top and width are kept.
					legendRect = AdjustRectToFit(g, legendRect, legendItems);
					break;

				default:
					numCols = 1;
					break;
			}	

			_fill.DrawRect(g, legendRect);
			
			// Rows start one padding below the top and move down by a row height after each full
			// row.
			int yOffset = legendRect.Top + this._chart.Padding;
			int j = 0;
			foreach(LabelStylePair lsp in legendItems)
			{
				// Column index times column width; with width 400 and 3 columns, the third column
				// starts 266 pixels in.
				int xOffset = j * (legendRect.Width / numCols);

				Label label = new Label(lsp.label);
				label.Font = _fill.Font;
				label.Color = _fill.FontColor;

				int rowHeight = label.GetHeight(g);
				// The swatch and the text share this vertical midline.
				int center = yOffset + rowHeight / 2;
				Rectangle elRect = new Rectangle(legendRect.Left + xOffset + this._chart.Padding, center - Globals.LegendBoxSize / 2, Globals.LegendBoxSize, Globals.LegendBoxSize);

				if(lsp.solid)
				{
					Brush brush = new SolidBrush(lsp.style.LineColor);
					try
					{
						g.FillRectangle(brush, elRect);
					}
					finally
					{
						brush.Dispose();
					}
				}
				else
				{
					Brush brush = lsp.style.CreateBrush(g, elRect);
					try
					{
						g.FillRectangle(brush, elRect);
					}
					finally
					{
						brush.Dispose();
					}
				}

				Pen pen = new Pen(lsp.style.LineColor);
				try
				{
					// DrawRectangle covers width plus one pixel, so the outline is shrunk by one
					// to stay inside the filled swatch.
					g.DrawRectangle(pen, elRect.Left, elRect.Top, elRect.Width-1, elRect.Height-1);
				}
				finally
				{
					pen.Dispose();
				}

				// Middle and Left make the text start at this point, centered on the swatch's
				// midline and just past the swatch gap.
				label.Position = new Point(legendRect.Left + xOffset + Globals.LegendBoxSize + this._chart.Padding + Globals.LegendBoxPadding, center);
				label.VerticalAlign = VerticalAlign.Middle;
				label.HorizontalAlign = HorizontalAlign.Left;

				label.Draw(g);

				j++;
				// After numCols entries, the layout wraps to a new row.
				if(j >= numCols)
				{
					j=0;
					yOffset += rowHeight;
				}
			}
		}

		/// <summary>
		/// Measure exact size required, and designate a rectangle.
		/// </summary>
		public Rectangle Measure(Graphics g, Rectangle client, out bool shrinkCanvas)
		{
			// As with the header, the corners and Custom float over the canvas while the edge
			// positions make it shrink.
			switch(_position)
			{
				case Position.TopLeft:
				case Position.TopRight:
				case Position.BottomLeft:
				case Position.BottomRight:
				case Position.Custom:
					shrinkCanvas = false;
					break;
				default:
					shrinkCanvas = true;
					break;
			}

			if(_position == Position.Custom)
				return _customRect;

			// Every position except Custom is sized from the current entries.
			return AdjustRectToFit(g, client, GetLegendItems());
		}

		/// <summary>
		/// maxWidth is the widest entry; heightSum stacks every entry height plus padding above and
		/// below, for the single-column positions.
		/// </summary>
		Rectangle AdjustRectToFit(Graphics g, Rectangle client, LabelStylePair[] legendItems)
		{
			int maxWidth = 0;
			int heightSum = this._chart.Padding * 2;


			foreach(LabelStylePair lsp in legendItems)
			{
				Label label = new Label(lsp.label);
				label.Font = _fill.Font;
				maxWidth = Math.Max(maxWidth, label.GetWidth(g) + Globals.LegendBoxSize + Globals.LegendBoxPadding + this._chart.Padding * 2);
				heightSum += label.GetHeight(g);
			}

			Rectangle ra;
			switch(_position)
			{
				case Position.Left:
					return Rectangle.FromLTRB(client.Left, 
						client.Top, 
						client.Left + maxWidth, 
						client.Bottom);

				case Position.Right:
					return Rectangle.FromLTRB(client.Right - maxWidth, 
						client.Top, 
						client.Right, 
						client.Bottom);

				case Position.TopLeft:
					ra = Rectangle.FromLTRB(client.Left, 
						client.Top, 
						client.Left + maxWidth, 
						client.Top + heightSum);
	
					// The corner boxes are inset by padding from their corner.
					ra.Offset(this._chart.Padding, this._chart.Padding);
	
					return ra;

				case Position.TopRight:
					ra = Rectangle.FromLTRB(client.Right - maxWidth, 
						client.Top, 
						client.Right, 
						client.Top + heightSum);
	
					ra.Offset(-this._chart.Padding, this._chart.Padding);
	
					return ra;

				case Position.BottomLeft:
					ra = Rectangle.FromLTRB(client.Left, 
						client.Bottom - heightSum, 
						client.Left + maxWidth, 
						client.Bottom);

					ra.Offset(this._chart.Padding, -this._chart.Padding);

					return ra;

				case Position.BottomRight:
					ra = Rectangle.FromLTRB(client.Right - maxWidth, 
						client.Bottom - heightSum, 
						client.Right, 
						client.Bottom);

					ra.Offset(-this._chart.Padding, -this._chart.Padding);

					return ra;

				case Position.Top:
				default:
				{
					// Max(1, maxWidth) avoids dividing by zero when there are no entries. For
					// example, 7 entries, width 400 and maxWidth 120 give 3 columns and (7+2)/3 =
					// 3 rows; with font height 13 and padding 5 that is 49 pixels.
					int numCols = Math.Max(1, client.Width / Math.Max(1, maxWidth));
					int numRowsRequired = (legendItems.Length + numCols - 1) / numCols;
					int reqHeight = numRowsRequired * this._fill.Font.Height + this._chart.Padding * 2;

					if(_position == Position.Top || _position == Position.Custom)
					{
						return Rectangle.FromLTRB(client.Left, client.Top, client.Right, client.Top + reqHeight);
					}
					else
					{
						// Bottom and any other value not handled above are anchored to the bottom
						// edge.
						return Rectangle.FromLTRB(client.Left, client.Bottom - reqHeight, client.Right, client.Bottom);
					}
				}
			}
		}

		#region Properties

		public bool Visible
		{
			get { return this._visible; }
			set { this._visible = value; }
		}

		public Style Style
		{
			get { return this._fill; }
		}

		public Position Position
		{
			get { return this._position; }
			set { this._position = value; }
		}

		public Rectangle CustomRectangle
		{
			get { return this._customRect; }
			
			set 
			{ 
				this._customRect = value;
				// Switching to Custom makes Measure return this rectangle and makes Draw fit its
				// height to the entries.
				this.Position = Position.Custom;
			}
		}

		#endregion
	}
}
