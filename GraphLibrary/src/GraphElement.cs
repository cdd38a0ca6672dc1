using System;
using System.Drawing;

namespace GraphLibrary
{
	/// <summary>
	/// Ein Element eines Graphen (Knoten oder Kante). Oberklasse von Node und Edge.
	/// </summary>
	public abstract class GraphElement : IComparable
	{
		internal GraphElementData _elData;

		protected Graph _parentGraph;

		internal GraphElement(Color c,object data,float weight,string label,Graph parentGraph)
		{
			_elData = new GraphElementData(c,data,weight,label);
			_parentGraph = parentGraph;
		}

		/// <summary>
		/// Takes over an existing data object without copying it, so the elements built from it
		/// share colour, label, weight and value.
		/// </summary>
		internal GraphElement(GraphElementData data,Graph parentGraph)
		{
			_elData = data;
			_parentGraph = parentGraph;
		}

		/// <summary>
		/// Fügt dem Element ein beliebiges Objekt bei. Man kann sich z.B. den Knoten im Graphen in ein Array besorgen und der Liste ein Objekt anfügen.
		/// </summary>
		public object Value
		{
			get{return _elData.Value;}
			// Each setter changes the shared data and then notifies the graph, which repaints and
			// raises GraphContentChanged unless XML is loading.
			set{_elData.Value = value;_parentGraph.UpdateControl(this);}
		}

		/// <summary>
		/// Hier kann die Farbe des Elements gesetzt bzw. abgefragt werden.
		/// </summary>
		public Color Color
		{
			get{return _elData.Color;}
			set{_elData.Color = value;_parentGraph.UpdateControl(this);}
		}

		/// <summary>
		/// Hier kann die Beschriftung des Elements gesetzt bzw. abgefragt werden.
		/// </summary>
		public string Label
		{
			get{return _elData.Label;}
			set{_elData.Label = value;_parentGraph.UpdateControl(this);}
		}

		/// <summary>
		/// Hier kann das Gewicht des Elements gesetzt bzw. abgefragt werden.
		/// </summary>
		public float Weight
		{
			get{return _elData.Weight;}
			set{_elData.Weight = value;_parentGraph.UpdateControl(this);}
		}

		/// <summary>
		/// Die CompareTo-Methode der jeweiligen Klasse muß das Interface IComparable implementieren. Vergleicht den Graphenknoten mit einem anderen Knoten, z.B. um sie in einer SortedList zu speichern.
		/// </summary>
		public abstract int CompareTo(object o);
	}

	/// <summary>
	/// Der Knoten eines Graphen. Arbeitet eng mit den Klassen Node, GraphElement und Edge zusammen.
	/// </summary>
	public class Node : GraphElement
	{
		// Gibt an, wo der Knoten auf dem Bildschirm gezeichnet werden soll

		private Point _position;
		
		// Menge der Kanten

		private NodeEdgeSet _theInEdges;

		private NodeEdgeSet _theOutEdges;

		internal Node(Color c,object data,float weight,string label,Graph pg) : base(c,data,weight,label,pg)
		{
		}

		/// <summary>
		/// This overload and the one above leave the position and both edge sets unset; InEdges and
		/// OutEdges are null for nodes built this way.
		/// </summary>
		internal Node(Graph pg) : this(Color.Black,null,0.0f,"",pg)
		{
		}

		internal Node(Color col,Point pos,string label,Graph pg) : base(col,null,0.0f,label,pg)
		{
			_position = pos;
			_theInEdges = new NodeEdgeSet(pg,false);
			_theOutEdges = new NodeEdgeSet(pg,true);
		}

		/// <summary>
		/// Die Menge der vom Knoten ausgehenden Kanten.
		/// </summary>
		public NodeEdgeSet OutEdges
		{
			get
			{
				return _theOutEdges;
			}
		}

		/// <summary>
		/// Die Menge der in den Knoten hineingehenden Kanten.
		/// </summary>
		public NodeEdgeSet InEdges
		{
			get
			{
				return _theInEdges;
			}
		}

		/// <summary>
		/// Die Position des Knotens im Anzeigebereich.
		/// </summary>
		public Point Position
		{
			get{return _position;}
			set{_position = value;_parentGraph.UpdateControl(this);}
		}

		/// <summary>
		/// Diese Methode bestimmt die Zeichenfolge, die im Element im Graphen angezeigt wird (in der Grundform wird einfach die Beschriftung angezeigt).
		/// </summary>
		public override string ToString()
		{
			return _elData.Label;
		}

		// Updates betreffende Inedges und outedges, wenn Kante gelöscht wird!

		internal void DeleteEdge(Edge e)
		{
			// Clearing isEnumerating makes any open foreach over this set throw on its next step.
			if(_theInEdges._edges.Contains(e))
			{
				_theInEdges.isEnumerating = false;
				_theInEdges._edges.Remove(e);
			}

			if(_theOutEdges._edges.Contains(e))
			{
				_theOutEdges.isEnumerating = false;
				_theOutEdges._edges.Remove(e);
			}
		}

		internal void AddInEdge(Edge e)
		{
			_theInEdges.isEnumerating = false;
			_theInEdges._edges.Add(e);
		}

		internal void AddOutEdge(Edge e)
		{
			_theOutEdges.isEnumerating = false;
			_theOutEdges._edges.Add(e);
		}

		/// <summary>
		/// Vergleicht den Knoten mit einem anderen.
		/// </summary>
		public override int CompareTo(object o)
		{
			if(!(o is Node))
				throw new System.Exception("Fehler: Vergleich zwischen Node und anderem Typ");

			// Comparing needs a comparer set on the NodeSet of the graph, otherwise it throws.
			if(_parentGraph.Nodes._nodeComparer==null)
				throw new System.Exception("Fehler: NodeComparison in Graph nicht gesetzt");

			return _parentGraph.Nodes._nodeComparer(this,(Node)o);
		}
	}
}
