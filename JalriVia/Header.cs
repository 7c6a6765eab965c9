/*
 * Measures and paints a header text for the chart. The header keeps its text, a position and a
 * Style built from the chart's canvas style, and a theme XML node can override the position and
 * style. Measure turns a client rectangle into the area the text takes and reports whether the
 * canvas should shrink around it. Draw then fills a given rectangle with the style and paints the
 * text inside it. Both build a temporary Label with the same font, color and rotation, so the
 * measured size follows what Draw renders.
 */
using System;
using System.Drawing;
using System.Xml;

namespace JalriVia
{
	/// <summary>
	/// Header class.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]	
	public class Header
	{
		private bool _visible;
		private Position _position;
		private string _text;
		/// <summary>
		/// Supplies the font, font color and background used by both Measure and Draw.
		/// </summary>
		private Style _fill;
		/// <summary>
		/// Stays Empty until CustomRectangle is set; Measure returns it unchanged when the position
		/// is Custom.
		/// </summary>
		private Rectangle _customRect;

		ChartEngine _chart;

		/// <summary>
		/// Constructor
		/// </summary>
		public Header(ChartEngine chart)
		{
			_chart = chart;
			// _chart must be assigned first, because the style is built from the chart's canvas
			// style.
			_fill = new Style(_chart.CanvasStyle);
			_customRect = Rectangle.Empty;
			this.Visible = true;
			this.Position = Position.Top;
		}

		/// <summary>
		/// Child elements are matched by lower-cased name, and elements other than position and
		/// style are ignored. A null node leaves the header unchanged.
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
							// Parsing ignores case, so "topleft" selects TopLeft; a name that is
							// not a Position value throws and is wrapped below.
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
					// Every failure while processing a child is rethrown as an XmlException that
					// names the element and its text, with the original exception kept as the
					// inner one.
					throw new XmlException("Could not process element '" + child.Name + "' value '" + child.InnerText + "'", ex);
				}
			}
		}

		/// <summary>
		/// Calculates how much surface area the Header occupies.
		/// </summary>
		public Rectangle Measure(Graphics g, Rectangle client, out bool shrinkCanvas)
		{
			// Empty or null text takes no space and leaves the canvas at full size.
			if(this.Text == null || this.Text.Length == 0)
			{
				shrinkCanvas = false;
				return Rectangle.Empty;
			}

			// Corner and Custom positions float over the canvas; Top, Bottom, Left, Right and any
			// other value reserve a strip that the canvas must give up.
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

			using(Label label = new Label(this.Text))
			{
				label.Font = _fill.Font;
				label.Color = _fill.FontColor;
				label.HorizontalAlign = HorizontalAlign.Center;
				label.VerticalAlign = VerticalAlign.Top;

				switch(_position)
				{
					case Position.Left:
						// At 270 degrees GetWidth works out to the text height (|w·cos − h·sin|
						// with cos≈0 and sin=−1), so the left strip is only as wide as one line
						// plus padding.
						label.Angle = 270;
						return Rectangle.FromLTRB(client.Left, 
							client.Top, 
							client.Left + label.GetWidth(g) + _chart.Padding, 
							client.Bottom);

					case Position.Right:
						label.Angle = 90;
						return Rectangle.FromLTRB(client.Right - (label.GetWidth(g) + _chart.Padding), 
							client.Top, 
							client.Right, 
							client.Bottom);

					case Position.Top:
						return Rectangle.FromLTRB(client.Left, 
							client.Top, 
							client.Right, 
							client.Top + label.GetHeight(g) + _chart.Padding);

					case Position.TopLeft:
						// A corner box is sized to the text plus padding and then inset by padding
						// from the corner. For example, client (0,0), padding 5 and text 40×12
						// give a 45×17 box at (5,5).
						Rectangle ra = Rectangle.FromLTRB(client.Left, 
							client.Top, 
							client.Left + (label.GetWidth(g) + _chart.Padding), 
							client.Top + (label.GetHeight(g) + _chart.Padding));

						ra.Offset(this._chart.Padding, this._chart.Padding);
	
						return ra;

					case Position.TopRight:
						ra = Rectangle.FromLTRB(client.Right - (label.GetWidth(g) + _chart.Padding), 
							client.Top, 
							client.Right, 
							client.Top + (label.GetHeight(g) + _chart.Padding));

						// The inset moves the box left and down, away from the top right corner.
						ra.Offset(-this._chart.Padding, this._chart.Padding);
	
						return ra;

					case Position.Bottom:
						label.VerticalAlign = VerticalAlign.Bottom;
						return Rectangle.FromLTRB(client.Left, 
							client.Bottom - (label.GetHeight(g) + _chart.Padding), 
							client.Right, 
							client.Bottom);

					case Position.BottomLeft:
						ra = Rectangle.FromLTRB(client.Left, 
							client.Bottom - (label.GetHeight(g) + _chart.Padding), 
							client.Left + (label.GetWidth(g) + _chart.Padding), 
							client.Bottom);

						ra.Offset(this._chart.Padding, -this._chart.Padding);
	
						return ra;

					case Position.BottomRight:
						ra = Rectangle.FromLTRB(client.Right - (label.GetWidth(g) + _chart.Padding), 
							client.Bottom - (label.GetHeight(g) + _chart.Padding), 
							client.Right, 
							client.Bottom);

						ra.Offset(-this._chart.Padding, -this._chart.Padding);
	
						return ra;

					case Position.Custom:
						// Returned as stored, regardless of the text size.
						return this._customRect;

					default:
						return Rectangle.Empty;
				}
			}
		}

		/// <summary>
		/// Draws the Header.
		/// </summary>
		public void Draw(Graphics g, Rectangle rectCanvas)
		{
			// With no text, nothing is drawn, not even the background.
			if(this.Text == null || this.Text.Length == 0)
				return;

			Label label = new Label(this.Text);
			label.Font = _fill.Font;
			label.Color = _fill.FontColor;
			label.HorizontalAlign = HorizontalAlign.Center;
			label.VerticalAlign = VerticalAlign.Top;

			// Only Left and Right rotate the text; Label.Draw with a rectangle centers the text in
			// it either way.
			switch(_position)
			{
				case Position.Left:
					label.Angle = 270;
					break;

				case Position.Right:
					label.Angle = 90;
					break;

				default:
					break;
			}

			// The background is filled first so the text is painted over it.
			this._fill.DrawRect(g, rectCanvas);		
			label.Draw(g, rectCanvas);
			// Frees the label's own font and StringFormat.
			label.Dispose();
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
				// Switching to Custom here makes Measure use the new rectangle at once.
				this.Position = Position.Custom;
			}
		}

		public string Text
		{ 
			get { return this._text; }
			set { this._text = value; }
		}

		#endregion
	}
}
