/*
 * An edge between a source and a target node that remembers whether its graph is directed. That
 * flag decides how the edge prints and which edges count as equal. Ordering is handed to a
 * comparison delegate stored on the parent graph's edge set.
 */
using System;

namespace GraphLibrary
{	
	public class Edge : GraphElement
	{
		internal Edge(System.Drawing.Color c, object data, float weight, string label, bool bDirected, Graph pg) : base(c, data, weight, label, pg)
		{ _bDirected = bDirected; }
        //Node Source, Node Target ergänzt für direktes Anlegen einer Kante
        internal Edge(Node src, Node trg, bool bDirected, Graph pg) : this(src, trg, System.Drawing.Color.Black, null, 0, string.Empty, bDirected, pg) { }
        internal Edge(Node src, Node trg, System.Drawing.Color c, object data, float weight, string label, bool bDirected, Graph pg)
            : this(c, data, weight, label, bDirected, pg)
        { _src = src; _trg = trg; }
        //! Übernimmt für die Rückkante die Daten der Kante
        internal Edge(Edge reverseEdge, Graph pg) : base(reverseEdge._elData, pg)
        { _src = reverseEdge.Target; _trg = reverseEdge.Source; }

        Node _src, _trg;
        bool _bDirected;
        
        public Node Source { get { return _src;  } }
        public Node Target { get { return _trg; } }
        
        public override string ToString()
        {
            return Source.ToString() + " " + (_bDirected ? "" : "<") + "-> " + Target.ToString();
        }
        public override bool Equals(object obj)
        {
            if (obj is Edge)
            {
                Edge e = (Edge)obj;
                if (Source == e.Source && Target == e.Target)
                    return true;
                // In an undirected graph A-B and B-A are the same edge, so the swapped pair also
                // matches.
                if (_bDirected == false && Source == e.Target && Target == e.Source)
                    return true;
            }
            return false;
        }
        public override int CompareTo(object o)
        {
            if (o is Edge == false)
                throw new Exception("Fehler: Vergleich zwischen Edge und anderem Typ");
            // Ordering needs the delegate set through GlobalEdgeSet.EdgeComparison; until it is
            // set, every comparison throws.
            if (_parentGraph.Edges._edgeComparer == null)
                throw new Exception("Fehler: EdgeComparison in Graph nicht gesetzt");
            return _parentGraph.Edges._edgeComparer(this, (Edge)o);
        }
	}
}
