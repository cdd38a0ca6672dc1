/*
 * Keeps the graph-wide list of edges and keeps each node's in and out lists in step with it.
 * Public Add checks for a duplicate before it creates the edge, while the internal two-argument
 * AddInt skips that check; both end in the three-argument AddInt. In an undirected graph each edge
 * gets a swapped twin that lives only in the nodes' lists, and Remove deletes that twin as well.
 * Every change is reported to the graph through UpdateControl.
 */
using System;
using System.Collections.Generic;

namespace GraphLibrary
{
    public class GlobalEdgeSet : EdgeSet
    {
        internal CompareEdgesDelegate _edgeComparer;
        internal GlobalEdgeSet(Graph g) : base(g) { }

        public CompareEdgesDelegate EdgeComparison
        {
            get { return _edgeComparer; }
            set { _edgeComparer = value; }
        }

        public Edge Add(Node source, Node target)
        {
            return Add(source, target, true);
        }
        private Edge Add(Node source, Node target, bool bCheckForDuplicate)
        {
            return AddInt(source, target, bCheckForDuplicate);
        }
        internal Edge AddInt(Node source, Node target)
        {
            return Add(source, target, false);
        }
        public void RemoveAt(int idx)
        {
            if (idx < 0 || idx >= _edges.Count)
            {
                return;
            }
            Remove(_edges[idx]);
        }
        internal Edge AddInt(Node source, Node target, bool bCheckDouble)
        {
            if (source == target)
                throw new Exception("Fehler: Eine Kante kann nicht von einem Knoten auf sich selbst zeigen");
            if (bCheckDouble)
            {
                // OutEdges[target] finds an out-edge of source that ends at target; in an
                // undirected graph an edge from target to source also counts as a duplicate.
                if (source.OutEdges[target] != null)
                    throw new Exception("Fehler: Eine solche Kante existiert bereits");
                if (!_theGraph._bDirected && source.InEdges[target] != null)
                    throw new Exception("Fehler: Eine solche Kante existiert bereits");
            }
            Edge e = new Edge(source, target, System.Drawing.Color.Black, null, 0, string.Empty, _theGraph._bDirected, _theGraph);
            isEnumerating = false;
            _edges.Add(e);
            source.AddOutEdge(e);
            target.AddInEdge(e);
            if (_theGraph._bDirected == false)
            {
                // The twin is not added to _edges, so the global list holds each undirected edge
                // once.
                Edge e2 = new Edge(e, _theGraph);
                target.AddOutEdge(e2);
                source.AddInEdge(e2);
            }
            _theGraph.UpdateControl(e);
            return e;
        }

        public void Remove(Edge e)
        {
            isEnumerating = false;
            _edges.Remove(e);
            e.Source.DeleteEdge(e);
            e.Target.DeleteEdge(e);
            if (_theGraph._bDirected == false)
            {
                // The twin runs from e.Target back to e.Source, so it is looked up in the target's
                // out list.
                Edge e2 = e.Target.OutEdges[e.Source];
                if (e2 != null)
                {
                    e2.Source.DeleteEdge(e2);
                    e2.Target.DeleteEdge(e2);
                }
            }
            _theGraph.UpdateControl(e);
        }
        public delegate int CompareEdgesDelegate(Edge a, Edge b);
    }
}
