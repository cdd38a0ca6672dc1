/*
 * Holds the graph's nodes and offers a fail-fast enumerator: GetEnumerator sets isEnumerating, Add
 * and Remove clear it, and the enumerator throws once it sees the flag cleared. Removing a node
 * first strips every edge touching it from the shared edge set and from the other endpoint. It
 * then drops the node and notifies the graph through UpdateControl.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GraphLibrary
{
    public class NodeSet : IEnumerable
    {
        private class NodeEnumerator : IEnumerator
        {
            NodeSet _p;
            /// <summary>
            /// Starts before the first item and MoveNext advances it, so with three nodes it yields
            /// 0, 1 and 2 and then returns false.
            /// </summary>
            int pos = -1;
            public NodeEnumerator(NodeSet p)
            {
                _p = p;
            }
            private void CheckValid()
            {
                // Checked on every member, so an Add or Remove made after GetEnumerator makes the
                // next call throw unless enumeration is started anew.
                if (_p.isEnumerating == false)
                {
                    throw new InvalidOperationException("Fehler: Die NodeSet wurde während der foreach-Schleife verändert!");
                }
            }
            public object Current
            {
                get
                {
                    CheckValid();
                    return _p._nodes[pos];
                }
            }
            public bool MoveNext()
            {
                CheckValid();
                if (pos < _p._nodes.Count - 1)
                {
                    pos++;
                    return true;
                }
                return false;
            }
            public void Reset()
            {
                CheckValid();
                pos = -1;
            }
        }

        private List<Node> _nodes;
        private Graph _theGraph;
        private EdgeSet _theEdges;
        private bool isEnumerating = false;

        internal CompareNodesDelegate _nodeComparer;

        internal NodeSet(Graph g, EdgeSet e)
        {
            _theGraph = g;
            _nodes = new List<Node>();
            _theEdges = e;
        }

        public IEnumerator GetEnumerator()
        {
            isEnumerating = true;
            return new NodeEnumerator(this);
        }
        public Node this[int i]
        {
            get
            {
                // Out-of-range indexes yield null instead of an exception.
                if (i < 0 || i >= _nodes.Count)
                    return null;
                return _nodes[i];
            }
        }
        public Node Add(System.Drawing.Color col, System.Drawing.Point pos, string label)
        {
            isEnumerating = false;
            Node n = new Node(col, pos, label, _theGraph);
            _nodes.Add(n);
            _theGraph.UpdateControl(n);
            return n;
        }
        public Node Add(string label)
        {
            return Add(System.Drawing.Color.Black, System.Drawing.Point.Empty, label);
        }

        public int Count { get { return _nodes.Count; } }
        public void RemoveAt(int idx)
        {
            if (idx < 0 || idx >= _nodes.Count)
                return;
            Remove(_nodes[idx]);
        }
        public void Remove(Node n)
        {
            isEnumerating = false;
            //zuerst Kanten von oder auf diesen Knoten löschen
            for (int i = _theEdges._edges.Count - 1; i >= 0; i--)
            {
                // Walking backwards keeps RemoveAt from shifting entries not yet visited. For
                // example, with [A->B, C->A, B->C] and n = A, index 1 and then index 0 are
                // removed, leaving [B->C].
                if (_theEdges._edges[i].Source == n)
                {
                    Node m = _theEdges._edges[i].Target;
                    // Only the other endpoint is updated, since n itself is about to be removed.
                    m.DeleteEdge(_theEdges._edges[i]);
                    _theEdges.isEnumerating = false;
                    _theEdges._edges.RemoveAt(i);
                }
                else
                    if (_theEdges._edges[i].Target == n)
                    {
                        Node m = _theEdges._edges[i].Source;
                        m.DeleteEdge(_theEdges._edges[i]);
                        _theEdges.isEnumerating = false;
                        _theEdges._edges.RemoveAt(i);
                    }
            }
            //dann den Knoten löschen
            _nodes.Remove(n);
            _theGraph.UpdateControl(n);
        }
        public Node[] ToArray()
        {
            // Returns a new array, so later changes to the set do not alter it.
            Node[] x = new Node[_nodes.Count];
            _nodes.CopyTo(x);
            return x;
        }
        public CompareNodesDelegate NodeComparison
        {
            get { return _nodeComparer; }
            set { _nodeComparer = value; }
        }
        public delegate int CompareNodesDelegate(Node a, Node b);
    }
}
