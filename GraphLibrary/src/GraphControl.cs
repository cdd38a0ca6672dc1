using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace GraphLibrary
{
	/// <summary>
	/// Diese Klasse stellt einen einfachen Graphen in einem Control dar.
	/// </summary>
	public class GraphControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components = null;

		// DISPLAY-OPTIONEN

		/// <summary>
		/// Diese Kombination von Bits gibt an, welche Informationen um einen Knoten oder eine Kante angezeigt werden. Dabei können verschiedene Optionen mit den logischen OR-Operator verbunden werden.
		/// </summary>
		[Flags]
		public enum DisplayOptions : int
		{
			/// <summary>
			/// Keine Informationen anzeigen
			/// </summary>
			ShowNothing = 0,

			/// <summary>
			/// Knoten-Beschriftung anzeigen
			/// </summary>
			ShowNodeLabels = 1,

			/// <summary>
			/// Gewicht des Knotens anzeigen
			/// </summary>
			ShowNodeWeights = 2,

			/// <summary>
			/// Anwenderdaten des Knotens anzeigen
			/// </summary>
			ShowNodeObjectValues = 4,

			/// <summary>
			/// Kanten-Beschriftung anzeigen
			/// </summary>
			ShowEdgeLabels = 8,

			/// <summary>
			/// Gewicht der Kante anzeigen
			/// </summary>
			ShowEdgeWeights = 16,

			/// <summary>
			/// Anwenderdaten der Kante anzeigen
			/// </summary>
			ShowEdgeObjectValues = 32,

			/// <summary>
			/// Alle Informationen anzeigen
			/// </summary>
			ShowEverything = 0x0000003F,

			/// <summary>
			/// Alle Informationen außer den Anwenderdaten anzeigen
			/// </summary>
			ShowEverythingButObjects = 0x0000001B
		}

		// PRIVATE STRUKTUR: 2D-VEKTOR

		class Vector2D
		{
			/// <summary>
			/// Immutable 2D vector in float; every operator returns a new instance, so a reference
			/// kept in a field never changes under it.
			/// </summary>
			private float _x;
			private float _y;

			public Vector2D(float x,float y)
			{
				_x = x;
				_y = y;
			}

			public Vector2D(Point p)
			{
				_x = p.X;
				_y = p.Y;
			}

			public float X{get{return _x;}}
			public float Y{get{return _y;}}

			public static Vector2D operator +(Vector2D v1,Vector2D v2)
			{
				return new Vector2D(v1.X+v2.X,v1.Y+v2.Y);
			}

			public static Vector2D operator -(Vector2D v1,Vector2D v2)
			{
				return new Vector2D(v1.X-v2.X,v1.Y-v2.Y);
			}

			public static Vector2D operator *(Vector2D v,float f)
			{
				return new Vector2D(v.X*f,v.Y*f);
			}

			/// <summary>
			/// Lets expressions with double factors such as 0.5 or a ratio compile; the factor is
			/// narrowed to float.
			/// </summary>
			public static Vector2D operator *(Vector2D v,double f)
			{
				return v*(float)f;
			}

			/// <summary>
			/// Casting to int truncates towards zero, so -2.7 becomes -2 and 2.7 becomes 2, not the
			/// nearest pixel.
			/// </summary>
			public Point AsPoint{get{return new Point((int)_x,(int)_y);}}

			public float SquareLength{get{return _x*_x+_y*_y;}}

			public float Length{get{return (float)Math.Sqrt(SquareLength);}}
		}

		#region CONSTRUCTION, DISPOSING

		/// <summary>
		/// Konstruktor der Klasse GraphControl.
		/// </summary>
		public GraphControl()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
			// UserPaint and AllPaintingInWmPaint make OnPaint the only place the control draws, so
			// the white background filled in DoPaint is not erased between frames.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// Double buffering keeps dragging and panning from flickering, because every mouse
			// move calls Invalidate and repaints the whole graph.
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			// The radius sets the node size in pixels, the hit-test distance for clicks and the
			// gap kept between edge ends and node centres.
			_radius = 30;
			_selected = null;
			_options = DisplayOptions.ShowNodeLabels;
			_g = null;
			// _base is the pan offset added to every stored node position when painting; stored
			// positions stay in graph coordinates.
			_base = new Point();
		}

		/// <summary>
		/// Aufräumungsarbeiten ausführen bei Zerstörung der Instanz.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		#region COMPONENT DESIGNER GENERATED CODE
		/// <summary>
		/// Benötigte Komponente für Designerunterstützung - nicht verändern
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// GraphControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "GraphControl";
			this.Size = new System.Drawing.Size(275, 248);
			this.ResumeLayout(false);
		}
		#endregion

		#region PRIVATE VARS

		private Graph _g;
		private int _radius;

		private Node _selected;
		/// <summary>
		/// During a node drag this holds node position minus cursor position; during a pan it holds
		/// _base minus cursor position. Null means no mouse drag is running.
		/// </summary>
		Vector2D _offset;
		/// <summary>
		/// Screen position of the dragged node while the button is down; DoPaint draws the node and
		/// its edges here instead of at Position.
		/// </summary>
		Vector2D _selectedPosition;

		DisplayOptions _options;

		Point _base;

		#endregion

		#region PUBLIC ACCESSORS

		/// <summary>
		/// Diese Wert gibt an, welche Informationen um einen Knoten oder Kante angezeigt werden.
		/// </summary>
		public DisplayOptions Options
		{
			get{return _options;}
			// Setting any value repaints; flags combine with OR, for example ShowNodeLabels |
			// ShowEdgeWeights is 9.
			set{_options = value;Invalidate();}
		}

		/// <summary>
		/// Der Radius, der benutzt wird zur Darstellung der Knoten
		/// </summary>
		public int NodeRadius
		{
			get{return _radius;}
			// The value is not checked; zero or a negative radius still reaches the drawing and
			// hit-test code.
			set{_radius = value;Invalidate();}
		}

		/// <summary>
		/// Der Graph, der von dieser Instanz dargestellt werden soll. Wenn dieser Wert auf null gesetzt wird, wird die NoGraph-Nachricht angezeigt, ein ggf. vorhandener vorhriger Graph kann aber von der Garbage Collection gelöscht werden, falls keine anderen Referenzen darauf bestehen.
		/// </summary>
		public Graph Graph
		{
			get{return _g;}
			set
			{
				// A graph reports changes only to the control set in _parentControl, so the old
				// graph is detached before the new one is attached.
				if(_g!=null) _g._parentControl = null;
				_g = value;
				if(_g!=null) _g._parentControl = this;
				// The event fires with null as source to show that the whole graph was replaced,
				// not a single element.
				SendContentHasChangedEvent(null);
				Invalidate();
			}
		}

		#endregion

		#region SAVING IMAGES (PUBLIC)
	
		/// <summary>
		/// Diese Methode speichert den angezeigten Graphen in eine BMP-Datei.
		/// </summary>
		/// <param name="strPath">Dateiname</param>
		public void SaveToBMP(string strPath)
		{
			SaveToImage(strPath,false);
		}

		/// <summary>
		/// Diese Methode speichert den angezeigten Graphen in eine WMF-Datei.
		/// </summary>
		/// <param name="strPath">Dateiname</param>
		public void SaveToWMF(string strPath)
		{
			SaveToImage(strPath,true);
		}

		#endregion
	
		#region SAVING IMAGES (PRIVATE)

		// Speichert Graph

		private void SaveToImage(string strPath,bool bWmf)
		{
			// An empty graph has no node to start the bounding box from, so Nodes[0] below needs
			// at least one node.
			if(_g==null) throw new Exception("Fehler: Kein Graph definiert");
			if(_g.Nodes.Count==0) throw new Exception("Fehler: Graph ist leer");

			// Umschließendes Rechteck der Knoten bestimmen
			int minimumX,maximumX,minimumY,maximumY;

			// The box starts at the first node and grows to the lowest and highest X and Y of all
			// node centres.
			minimumX = maximumX = _g.Nodes[0].Position.X;
			minimumY = maximumY = _g.Nodes[0].Position.Y;

			foreach(Node n in _g.Nodes)
			{
				Point p = n.Position;
				if(p.X < minimumX) minimumX = p.X;
				if(p.X > maximumX) maximumX = p.X;
				if(p.Y < minimumY) minimumY = p.Y;
				if(p.Y > maximumY) maximumY = p.Y;
			}
			// A margin of radius plus 10 pixels keeps whole circles inside the image. With radius
			// 30 and X from 100 to 300, the box runs from 60 to 340, so it is 280 pixels wide.
			minimumX -= _radius+10; maximumX += _radius+10;
			minimumY -= _radius+10; maximumY += _radius+10;

			if(bWmf)
			{	
				Graphics g = this.CreateGraphics();
				Metafile m = new Metafile(strPath,g.GetHdc());

				Graphics metaGraphics = Graphics.FromImage(m);

				// Shifting by minus the box corner moves the top-left of the box to image pixel
				// (0,0).
				DoPaint(metaGraphics,new Point(-minimumX,-minimumY),new Rectangle(0,0,maximumX-minimumX,maximumY-minimumY));
				
				metaGraphics.Dispose();
				m.Dispose();
				g.ReleaseHdc();
				g.Dispose();
			}
			else
			{
				// The bitmap is exactly the size of the box, so the minimum corner maps to (0,0).
				Bitmap b = new Bitmap(maximumX-minimumX,maximumY-minimumY);
				Graphics metaGraphics = Graphics.FromImage(b);

				DoPaint(metaGraphics,new Point(-minimumX,-minimumY),
					new Rectangle(0,0,b.Width,b.Height));

				b.Save(strPath,ImageFormat.Bmp);

				metaGraphics.Dispose();
				b.Dispose();
			}
		}

		#endregion

		#region GRAPHICS

		// EreignisBehandlungsmethode für Control_OnPaint

		protected override void OnPaint(PaintEventArgs e)
		{
			// Painting on screen uses the pan offset and the client area; export calls DoPaint
			// with its own offset and area.
			DoPaint(e.Graphics,_base,ClientRectangle);
		}

		// Zeichnet den Graphen

		private void DoPaint(Graphics g,Point basePoint,Rectangle clientRect)
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// Falls ich keinen Graphen, zeichne einen Kreis und eine Nachricht

			if(_g==null)
			{
				g.FillRectangle(SystemBrushes.Control,clientRect);

				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				g.DrawString("No graph defined.",Font,
					Brushes.Black,clientRect,format);
				g.DrawEllipse(Pens.Red,0,0,clientRect.Width-1,clientRect.Height-1);
				format.Dispose();

				return;
			}

			// Zeichne den Hintergrund

			g.FillRectangle(Brushes.White,clientRect);

			// Pfeilspitze einer gerichteten Kante

			GraphicsPath arrow = new GraphicsPath();
			// Arrowhead outline for the custom end cap, in units of the pen width with the tip
			// near the origin; the two strokes form a V opening back along the line.
			arrow.AddLine(new Point(0,-1),new Point(3,-8));
			arrow.AddLine(new Point(0,-1),new Point(-3,-8));
			CustomLineCap arrowCap = new CustomLineCap(null,arrow);

			// WeigeFormate

			Font weightFont = new Font("Arial",10.0f);
			StringFormat weightFormat = new StringFormat();
			weightFormat.Alignment = StringAlignment.Center;

			// Zeichne die Knoten

			foreach(Node n in _g.Nodes)
			{
				// Node position in screen coordinates is stored position plus the pan offset.
				Vector2D nodePosition = new Vector2D(n.Position)+new Vector2D(basePoint);

				// The node being dragged is drawn at the cursor-based position, not its stored
				// Position, until the mouse is released.
				if(_selected==n) nodePosition = _selectedPosition;

				// Zeichne Kreis

				SolidBrush nodeBrush = new SolidBrush(n.Color);
				g.FillEllipse(nodeBrush,
					nodePosition.X-_radius,nodePosition.Y-_radius,
					_radius*2,_radius*2);
				nodeBrush.Dispose();

				Pen nodePen = new Pen(Color.Black,3);
				g.DrawEllipse(nodePen,
					nodePosition.X-_radius,nodePosition.Y-_radius,
					_radius*2,_radius*2);
				nodePen.Dispose();

				// Zeichne Gewicht

				string strWeight = "";
				// Each enabled part is added as its own line; Trim then removes the last newline,
				// and the result is empty when no node flag is set.
				if((_options & DisplayOptions.ShowNodeLabels)!=0)
					strWeight += n.Label+"\n";
				if((_options & DisplayOptions.ShowNodeWeights)!=0)
					strWeight += n.Weight+"\n";
				if((_options & DisplayOptions.ShowNodeObjectValues)!=0)
					if(n.Value==null)
						strWeight += "null\n";
					else
						strWeight += n.Value.ToString()+"\n";

				strWeight = strWeight.Trim();

				// Text wraps to 5/3 of the radius, which is 50 pixels for radius 30, so it stays
				// inside the circle.
				SizeF stringSize = g.MeasureString(strWeight,weightFont,5*_radius/3);

				Brush weightBrush;
				// Weighted sum of R, G and B for perceived brightness; a result above 127 counts
				// as a light fill and gets black text, otherwise white.
				if(n.Color.R*0.2126+n.Color.G*0.7152+n.Color.B*0.0722 > 127)
					weightBrush = Brushes.Black; else weightBrush = Brushes.White;

				g.DrawString(strWeight,weightFont,
					weightBrush,new RectangleF(
					new PointF(nodePosition.X-0.5f*stringSize.Width,
					nodePosition.Y-0.5f*stringSize.Height),stringSize),
					weightFormat);
			}

			// Zeichne Kanten

			foreach(Edge e in _g.Edges)
			{
				// Bestimme Endpunkte

				bool specialSelected = false;
				// An edge that touches the dragged node follows it to the cursor and is drawn
				// dashed.
				Vector2D p1 = new Vector2D(e.Source.Position)+new Vector2D(basePoint);
				if(e.Source==_selected)
				{
					specialSelected = true;
					p1 = _selectedPosition;
				}
				Vector2D p2 = new Vector2D(e.Target.Position)+new Vector2D(basePoint);
				if(e.Target==_selected)
				{
					specialSelected = true;
					p2 = _selectedPosition;
				}

				// Bestimme, ob Kante gekrümmt gezeichnet werden soll

				bool curved = false;
				// In a directed graph, an edge with a reverse partner (target to source) is drawn
				// curved so the pair does not overlap.
				if(_g.Directed)
				{
					foreach(Edge od in e.Source.InEdges)
					{
						if(od.Source==e.Target)
						{
							curved = true;
							break;
						}
					}
				}

				// Bestimme Linienlänge

				Vector2D diff = p2-p1;
				double length = diff.Length;
				
				// Two nodes at the same point give zero length; the edge is skipped, because
				// dividing by the length would produce infinity.
				if(diff.X!=0 || diff.Y!=0)
				{
					// Zeichne Linie

					Pen p = new Pen(e.Color,2.0f);
					if(specialSelected) p.DashStyle = DashStyle.Dash;
					if(_g.Directed) 
					{
						p.EndCap = LineCap.ArrowAnchor;
						p.CustomEndCap = arrowCap;
					}

					// In welchem Bereich soll das Gewicht eingezeichnet werden?

					// Default: Bei unterbrochener Kante: Mittelpunkt

					string strWeight = "";
					if((_options & DisplayOptions.ShowEdgeLabels)!=0)
						strWeight += e.Label+"\n";
					if((_options & DisplayOptions.ShowEdgeWeights)!=0)
						strWeight += e.Weight+"\n";
					if((_options & DisplayOptions.ShowEdgeObjectValues)!=0)
						if(e.Value==null)
							strWeight += "null\n";
						else
							strWeight += e.Value.ToString()+"\n";

					strWeight = strWeight.Trim();

					Vector2D center;

					if(curved)
					{
						// normal is diff turned by 90 degrees; the control point sits 0.75
						// radius to the side of the midpoint, so A→B and B→A bend to opposite
						// sides.
						Vector2D normal = new Vector2D(diff.Y,-diff.X);
						Vector2D controlPoint = (p1+p2)*0.5+normal*(0.75*_radius/length);

						Vector2D driftDiff1 = controlPoint-p1;
						Vector2D driftDiff2 = p2-controlPoint;

						// Ratios that move each curve end one radius from the node centre towards
						// the control point, so the curve starts at the circle edge.
						double drift1 = (double)_radius/driftDiff1.Length;
						double drift2 = (double)_radius/driftDiff2.Length;
					
						Vector2D foundation1 = p1+driftDiff1*drift1;
						Vector2D foundation2 = p2-driftDiff2*drift2;

						g.DrawCurve(p,new Point[3]{foundation1.AsPoint,controlPoint.AsPoint,foundation2.AsPoint});

						// Berechne Mittelpunkt der Kurve

						center = controlPoint;
					}
					else
					{
						// length now holds the radius divided by the distance. At distance 200 and
						// radius 30 it is 0.15, and each end moves 30 pixels inward.
						length = _radius/length;

						Vector2D foundation1 = p1+diff*length;
						Vector2D foundation2 = p2-diff*length;

						g.DrawLine(p,foundation1.AsPoint,foundation2.AsPoint);
						center = (foundation1+foundation2)*0.5;
					}

					// Zeichne Gewicht

					SizeF stringSize = g.MeasureString(strWeight,weightFont,2*_radius);

					RectangleF weightRect = new RectangleF(new PointF(
						center.X-0.5f*stringSize.Width,
						center.Y-0.5f*stringSize.Height),stringSize);

					// Zeichne Hintergrund

					g.FillRectangle(Brushes.LightYellow,weightRect);

					// Zeichne Rahmen und Text

					g.DrawRectangle(p,weightRect.Left,
						weightRect.Top,weightRect.Width,
						weightRect.Height);

					g.DrawString(strWeight,weightFont,
						Brushes.Black,weightRect,weightFormat);

					p.Dispose();
				}
			}

			weightFont.Dispose();
			weightFormat.Dispose();
			arrowCap.Dispose();
			arrow.Dispose();
		}

		#endregion

		#region EVENTS

		/// <summary>
		/// Delegat für das Ereignis, das beim Doppelklick auf einen Knoten ausgelöst wird. Übergeben wird der angeklickte Knoten.
		/// </summary>
		public delegate void NodeDoubleClickHandler(object sender,Node node);

		/// <summary>
		/// Wird ausgelöst, wenn ein Knoten doppelt angeklickt wurde.
		/// </summary>
		public event NodeDoubleClickHandler NodeDoubleClicked;

		/// <summary>
		/// Delegat für das Ereignis, das bei einer Änderung des Graphen ausgelöst wird. Übergeben wird das geänderte Element oder null.
		/// </summary>
		public delegate void GraphContentChangeHandler(object sender,GraphElement source);

		/// <summary>
		/// Wird ausgelöst, wenn sich der Inhalt des Graphen geändert hat.
		/// </summary>
		public event GraphContentChangeHandler GraphContentChanged;

		#endregion

		#region MOUSE

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			if(_g==null) return;

			// Austzulesende Knoten unter Mausposition heraussuchen

			int radiusSqr = (_radius*_radius);
			int count = _g.Nodes.Count;

			Vector2D clickPoint = new Vector2D(e.X,e.Y);

			// Runs from last to first, so where nodes overlap the one drawn on top is hit first.
			for(int i=count-1;i>=0;i--)
			{
				Node n = _g.Nodes[i];
				// Equals node screen position minus click point; a hit is a distance of at most
				// the radius, compared squared to avoid a root.
				Vector2D diff = new Vector2D(n.Position)-clickPoint+new Vector2D(_base);

				if(diff.SquareLength <= radiusSqr)
				{
					// A double-click on a node is consumed and base handling is skipped; only
					// clicks on empty space reach base.OnMouseDoubleClick.
					if(NodeDoubleClicked!=null) NodeDoubleClicked(this,n);
					return;
				}
			}
		
			base.OnMouseDoubleClick (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(_g==null) return;

			// Graphen-Element unter Mausposition heraussuchen

			int radiusSqr = (_radius*_radius);
			int count = _g.Nodes.Count;

			_selected = null;

			Vector2D clickPoint = new Vector2D(e.X,e.Y);

			for(int i=count-1;i>=0;i--)
			{
				Node n = _g.Nodes[i];
				Vector2D diff = new Vector2D(n.Position)-clickPoint+new Vector2D(_base);

				if(diff.SquareLength <= radiusSqr)
				{
					_selected = n;
					// Stores node minus cursor so the node keeps the same offset from the cursor
					// while it is dragged.
					_offset = diff;
					_selectedPosition = new Vector2D(n.Position)+new Vector2D(_base);
					break;
				}
			}

			if(_selected==null)
			{
				// A miss starts a pan: the new _base is the cursor plus this offset.
				_offset = new Vector2D(_base)-clickPoint;
			}
	
			base.OnMouseDown (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if(_g==null) return;

			if(_selected!=null)
			{
				_selectedPosition = new Vector2D(e.X,e.Y)+_offset;
				Invalidate();
			}
			else if(_offset!=null)
			{
				_base = (new Vector2D(e.Location)+_offset).AsPoint;
				Invalidate();
			}
			else
			{
				base.OnMouseMove(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(_g==null) return;

			if(_selected!=null)
			{
				// The drop point is changed back to graph coordinates by subtracting _base;
				// setting Position repaints and raises GraphContentChanged.
				_selected.Position = (new Vector2D(e.X,e.Y)+_offset-new Vector2D(_base)).AsPoint;

				_selected = null;
				_selectedPosition = null;
				_offset = null;
				
				Invalidate();
			}
			else if(_offset!=null)
			{
				_offset = null;
				Invalidate();
			}
			
			base.OnMouseUp(e);
		}

		#endregion

		/// <summary>
		/// Repaints the whole area on resize, because the no-graph ellipse and the centred text
		/// depend on the control size.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			Invalidate();
			base.OnResize(e);
		}

		internal void SendContentHasChangedEvent(GraphElement source)
		{
			if(GraphContentChanged!=null)
				GraphContentChanged(this,source);
		}
	}
}
