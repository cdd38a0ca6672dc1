using System;
using System.Collections.Generic;
using System.Linq;
using GraphLibrary;
using System.Drawing;

namespace GraphAlgorithms
{
    /// <summary>
    /// Algorithms share state through each node's and edge's untyped Value field, and every method
    /// overwrites it, so results from one call are lost when another runs on the same graph.
    /// </summary>
    public class GraphAlgorithms
    {
        /// <param name="g"></param>
        /// <returns></returns>
        public static List<Edge> PrimAlgorithm(Graph g)
        {
            // The comparison is set on the graph's edge collection before the heap is built, so
            // the heap orders by weight; it stays set on the graph after this method returns.
            g.Edges.EdgeComparison = delegate(Edge x, Edge y)
            {
                return x.Weight.CompareTo(y.Weight);
            };
            List<Edge> result = new List<Edge>();
            foreach (Node n in g.Nodes)
                n.Value = false;
            foreach (Edge e2 in g.Edges)
                e2.Value = false; // will be "MarkedEdge"!

            if (g.Nodes.Count == 0)
                return result;


            // mark first node as reached,
            g.Nodes[0].Value = true;
            // create heap
            EdgeHeap edgeHeap = new EdgeHeap(g.Edges.Count);
            // insert outedges of first node,
            foreach (Edge e in g.Nodes[0].OutEdges)
            { 
                edgeHeap.Insert(e);
                e.Value = true; // will be "MarkedEdge"!
            }
            // loop until no more reachable nodes or all are done
            for (int i = 1; i < g.Nodes.Count; i++)
            {
                // An edge whose target was reached after the edge went into the heap no longer
                // leads to a new node, so it is dropped here; each loop step then adds exactly one
                // new node to the tree.
                while (edgeHeap.Count > 0 && edgeHeap.Minimum.Target.Value.Equals(true))
                    edgeHeap.RemoveMin();
                // no more reachable nodes
                if (edgeHeap.Count == 0)
                    break;
                // The heap holds at most g.Edges.Count entries because an edge is inserted only
                // while its Value is false and is set to true on insertion, so no edge enters
                // twice.
                Edge minEdge = edgeHeap.RemoveMin();
                result.Add(minEdge);
                Node next = minEdge.Target;
                next.Value = true; // reached
                // Only edges not yet inserted are added; an edge to an already reached node is
                // still inserted and is later dropped by the loop above.
                foreach (Edge e in next.OutEdges)
                    if (e.Value.Equals(false))
                    {
                        edgeHeap.Insert(e);
                        e.Value = true; // will be "MarkedEdge"!
                    }
            }
            return result;
        }
        /// <param name="g">graph</param>
        /// <returns>min span</returns>
        public static List<Edge> KruskalAlgorithmNaive(Graph g)
        {
            List<Edge> result = new List<Edge>();
            // initialize each node in its own span by writing its index into the nodes Value member
            int i = 0;
            foreach (Node n in g.Nodes)
                n.Value = i++;

            // Get array of edges in graph.
            Edge[] edges = g.Edges.ToArray();
            // sort the edges by weight
            Array.Sort(edges, CompareEdge);
            // For each edge in array, do the following:
            foreach (Edge e in edges)
                // if source == target continue
                if (e.Source.Value.Equals(e.Target.Value))
                    continue;
                else
                {
                    // else
                    //      take over span nr of source in span nr of target
                    // add edge to result
                    result.Add(e);
                    // Values are boxed ints, so the comparison above uses Equals rather than == on
                    // object references, which would compare the boxes and not the numbers.
                    int spanSource = (int)e.Source.Value;
                    int spanTarget = (int)e.Target.Value;
                    // for each node in span of target:
                    //      change value of the node to the span of the source
                    foreach (Node n in g.Nodes)
                        if (n.Value.Equals(spanTarget))
                            n.Value = spanSource;

                }
            return result;
        }
        /// <param name="a">left edge</param>
        /// <param name="b">right edge</param>
        /// <returns>negative, 0, positive</returns>
        private static int CompareEdge(Edge a, Edge b)
        {
            return a.Weight.CompareTo(b.Weight);
        }

        /// <param name="g">graph</param>
        /// <returns>minimum span</returns>
        public static List<Edge> KruskalAlgorithm(Graph g)
        {
            List<Edge> result = new List<Edge>();
            // create DisjointSet foreach node in the graph
            foreach (Node node in g.Nodes)
                node.Value = new DisjointSet();
            // Get array of edges in graph.
            Edge[] edges = g.Edges.ToArray();
            // sort the edges
            Array.Sort(edges, delegate(Edge x, Edge y)
            { return x.Weight.CompareTo(y.Weight); });
            // for every edge (smallest-first) in array, do the following
            foreach (Edge edge in edges)
            {
                // if roots are different
                // get root of sets
                DisjointSet aSet = (DisjointSet)edge.Source.Value;
                DisjointSet bSet = (DisjointSet)edge.Target.Value;
                // Each endpoint is reduced to its set root; two edge endpoints are in the same
                // tree exactly when their roots are the same object.
                DisjointSet aRoot = aSet.FindRoot;
                DisjointSet bRoot = bSet.FindRoot;
                // Equal roots mean the edge would close a cycle, so it is skipped.
                if (aRoot != bRoot)
                {
                    // mark edge as 'added' and
                    result.Add(edge);
                    // join sets
                    bRoot.parent = aRoot;
                }
            }
            return result;
        }
        class DisjointSet
        {
            private static int setId = 0;
            public DisjointSet parent;
            public DisjointSet()
            {
                parent = this;
                id = ++setId;
            }
            public override string ToString()
            {
                return "M" + id;
            }

            public DisjointSet FindRoot
            {
                get
                {
                    if (this == parent)
                        // this is already the root
                        return this;

                    // Path halving: this node is pointed at its grandparent before recursing, so
                    // later lookups pass fewer links; for the chain a->b->c->c, a's parent becomes
                    // c.
                    if (parent.parent != parent)
                        // make the list flat
                        // next time we come across this, we can return directly
                        parent = parent.parent;

                    // return new tail.
                    return parent.FindRoot;
                }
            }

            /// <summary>
            /// Recurses once per link, so a very long chain deepens the call stack accordingly.
            /// </summary>
            public string PathToRoot()
            {
                if (this == parent)
                    return ToString();
                return ToString() + " -> " + parent.PathToRoot();
            }
            int id;
        }
        /// <param name="g">graph</param>
        /// <returns>if sorted</returns>
        public static bool TopologicalSort(Graph g)
        {
            #region count of incoming edges per node
            // use 'Value' of nodes for the number of incoming edges
            // clear int value of all nodes
            foreach (Node n in g.Nodes)
                n.Value = 0;
            // for each edge of the graph
            foreach (Edge e in g.Edges)
                // increment value of target nodes by one
                e.Target.Value = (int)e.Target.Value + 1;
            #endregion

            #region initialize buffer
            // make a queue of nodes,
            // 'Value' contains the remaining number of unsorted incoming edges.
            List<Node> oldQueue = new List<Node>();
            // then fill queue with all nodes that have not more incoming edges (value == 0)
            foreach (Node n in g.Nodes)
                if (((int)n.Value).Equals(0))
                    oldQueue.Add(n);
            #endregion

            List<Node> newQueue = new List<Node>();

            #region sort
            // while the queue is not empty
            while (oldQueue.Count > 0)
            {
                // remove the first element 
                Node o = oldQueue[0];
                // RemoveAt(0) shifts the whole list, so the list acts as a FIFO queue in O(n) per
                // removal; this is Kahn's algorithm.
                oldQueue.RemoveAt(0);
                // and add it to the sorted list 'newQueue'
                newQueue.Add(o);
                // for every outgoing edge from this node
                foreach (Edge e in o.OutEdges)
                {
                    // A node joins the queue only when its last incoming edge is removed, so each
                    // node is queued at most once.
                    Node n = e.Target;
                    // decrement value of target nodes by one
                    n.Value = (int)n.Value - 1;
                    // if node has no more incoming edges (value == 0)
                    if (((int)n.Value).Equals(0))
                        // append to the queue
                        oldQueue.Add(n);
                }
            }
            #endregion

            #region finish
            // if not all nodes have been sorted, return false
            if (newQueue.Count < g.Nodes.Count)
                return false;

            // assign position of nodes
            for (int i = 0; i < newQueue.Count; i++)
            {
                // Nodes are laid out top to bottom in sorted order, zig-zagging between x 100 and
                // 200; for example, index 3 goes to (200, 250).
                newQueue[i].Position = new Point(100 + (i % 2) * 100, 100 + i * 50);
            }
            return true;
            #endregion
        }
        /// <param name="source"></param>
        /// <param name="g"></param>
        /// <returns></returns>
        public static List<Node> ShortestCircle(Graph g, Node source)
        {
            // clear values
            foreach (Node n in g.Nodes)
                n.Value = null;
            // breadth-first from source, 'Value' holds the predecessor
            Queue<Node> qu = new Queue<Node>();
            qu.Enqueue(source);
            while (qu.Count > 0)
            {
                Node k = qu.Dequeue();
                foreach (Edge e in k.OutEdges)
                {
                    Node n = e.Target;
                    // the first edge back to source closes the shortest circle
                    if (n == source)
                    {
                        source.Value = k;
                        return BuildCircle(source);
                    }
                    if (n.Value == null)
                    {
                        n.Value = k;
                        qu.Enqueue(n);
                    }
                }
            }
            // no circle through source
            return null;
        }

       

        /// <param name="g">graph</param>
        /// <returns>is colorable</returns>
        public static bool TwoColoring(Graph g)
        {
            // use 'Value' of nodes for bool color
            // first clear bool value of all nodes
            foreach (Node n in g.Nodes)
                n.Value = null;
            // TwoColoringIterative signals a conflict by throwing, and the catch turns that into
            // false.
            try
            {
                // Every component receives colours, starting from its first node.
                TwoColoringIterative(g);
                int nRed = 0;
                int nGreen = 0;
                foreach (Node n in g.Nodes)
                    if ((bool)n.Value)
                    {
                        n.Color = System.Drawing.Color.Red;
                        // Red nodes stack in a column at x 100 and green ones at x 200, 100 pixels
                        // apart; the third red node lands at (100, 200).
                        n.Position = new Point(100, 100 * nRed++);
                    }
                    else
                    {
                        n.Color = System.Drawing.Color.Green;
                        n.Position = new Point(200, 100 * nGreen++);
                    }
                return true;
            }
            catch // not two colorable
            {
                return false;
            }
        }

        /// <param name="g">graph</param>
        /// <returns>Hamilton cycle</returns>
        public static List<Node> HamiltonCycle(Graph g, out int count)
        {
            foreach (Node n in g.Nodes)
                n.Value = null;

            List<Node> cycle = new List<Node>();
            count = 0;
            // Backtracking search from the first node; count records how many recursive calls were
            // made. An empty graph fails at Nodes[0].
            if (FindHamiltonCycle(g, g.Nodes[0], cycle, ref count))
                return cycle;
            else
                return null;
        }

        static bool FindHamiltonCycle(Graph g, Node n, List<Node> cycle, 
            ref int count)
        {
            ++count;
            // Any non-null Value means the node is on the current path.
            n.Value = true;
            cycle.Add(n);
            foreach (Edge e in n.OutEdges)
            {
                if (e.Target.Value == null)
                {
                    if (FindHamiltonCycle(g, e.Target, cycle, ref count))
                        return true;
                    else
                        continue;
                }
                else if (e.Target == cycle[0] &&
                    cycle.Count == g.Nodes.Count)
                    return true;
            }
            // Backtrack: the node is freed and taken off the path so other branches can use it.
            n.Value = null;
            cycle.RemoveAt(cycle.Count - 1);
            return false;
        }
        /// <param name="g">graph</param>
        /// <returns>euler cycle</returns>
        static bool CheckForEulerCycle(Graph g)
        {
            // A directed Euler cycle needs in-degree equal to out-degree at every node; an
            // undirected one needs even degree, which is counted through InEdges.
            foreach (Node node in g.Nodes)
                if (g.Directed)
                {
                    if (!node.InEdges.Count.Equals(node.OutEdges.Count))
                        return false;
                }
                else
                    if (node.InEdges.Count % 2 != 0)
                        return false;
            return true;
        }

        /// <param name="g">graph</param>
        /// <param name="start">start node</param>
        /// <returns>best path</returns>
        public static List<Node> TSP(Graph g, Node start)
        {
            List<Node> cities = new List<Node>();
            foreach (Node n in g.Nodes)
            {
                n.Value = null;
                if (n != start)
                    cities.Add(n);
            }
            int length;
            // GetBestPath tries every order of the remaining cities, which takes factorial time,
            // so it is usable only for small graphs. The start node is not part of the returned
            // list.
            return GetBestPath(start, cities, start, out length);
        }

    /// <summary>
    /// Helper function for TSP
    /// Get best path to everywhere else from here, eventually go to 'end'.
    /// </summary>
    /// <param name="last">from here</param>
    /// <param name="cities">all that is left to go</param>
    /// <param name="end">final target node</param>
    /// <param name="length">length</param>
    /// <returns>path list</returns>
        private static List<Node> GetBestPath(Node last, List<Node> cities, Node end, out int length)
        {
            length = 0;
            // termination
            if (cities.Count == 0)
            {
                // target node must not be the goal!
                Edge e = last.OutEdges[end];
                if (e != null)
                {
                    List<Node> result = new List<Node>();
                    result.Add(end);
                    length = (int)e.Weight;
                    return result;
                }
                else
                    // not quite good, not hamiltonian...
                    return null;
            }
            int shortest = int.MaxValue;
            Node nextNode = null;
            List<Node> cycle = null;
            // for each city 
            for (int i = 0; i < cities.Count; i++)
            {
                // check whether we can also use the current city
                Edge e = last.OutEdges[cities[i]];
                // if yes, use it
                if (e != null)
                {
                    // before recursion!
                    Node currentNode = cities[i];
                    // The city is removed before recursing so deeper levels cannot visit it again,
                    // and it is put back at the same index after the call.
                    cities.RemoveAt(i);
                    int currentLength;
                    List<Node> cyc = GetBestPath(currentNode, cities, end, out currentLength);
                    // The branch length is its own remaining length plus this edge's weight; edges
                    // 3 and then 4 back to the end give 7.
                    currentLength += (int)e.Weight;
                    // A branch is kept only when it completes a tour and is strictly shorter than
                    // the best so far; the first completed branch is always taken.
                    if (cyc != null && (nextNode == null || currentLength < shortest))
                    {
                        nextNode = currentNode;
                        shortest = currentLength;
                        cycle = new List<Node>();
                        cycle.Add(currentNode);
                        cycle.InsertRange(1, cyc);
                    }

                    cities.Insert(i, currentNode);
                }
                // else: ignore this city
            }
            // if no path was found: return null
            // return best length
            length = shortest;
            return cycle;
        }

        #region Euler
        /// <param name="g">graph</param>
        /// <param name="start">start node</param>
        /// <returns>euler path</returns>
        private static Node CheckForEulerPath(Graph g, Node start)
        {
            Node oddNode = null;

            foreach (Node node in g.Nodes)
                if (node != start)
                    if (g.Directed)
                    {
                        // On a directed path the end node must have exactly one more incoming than
                        // outgoing edge, and every other node must be balanced.
                        if (node.InEdges.Count.Equals(node.OutEdges.Count))
                            continue;

                        else if (node.InEdges.Count.Equals(node.OutEdges.Count + 1))
                        {
                            if (oddNode == null)
                                oddNode = node;
                            else
                                return null;
                        }
                        else
                            return null;
                    }
                    else
                        // no directed graph!
                        if (node.InEdges.Count % 2 == 1)
                        {
                            if (oddNode == null)
                                oddNode = node;
                            else
                                // two odd nodes already found!
                                return null;
                        }
            // Null means either no unbalanced node was found or the graph admits no Euler path.
            return oddNode;
        }

        /// <param name="g">graph</param>
        /// <returns>colors</returns>
        public static int Coloring(Graph g)
        {
            // start with 1, as many colors as nodes always do
            for (int i = 1; i <= g.Nodes.Count; i++)
            {
                if (Coloring(g, i))
                    return i;
            }
            return g.Nodes.Count;
        }

        /// <param name="n">node</param>
        /// <param name="nColors">colors</param>
        /// <returns>colorable</returns>
        static bool Coloring(Node n, int nColors)
        {
            // The colour candidates are 0 to nColors - 1, less those already used by neighbours.
            List<int> remainingColors = new List<int>();

            #region initialize remaining colors
            for (int i = 0; i < nColors; i++)
                remainingColors.Add(i);
            #endregion

            #region remove used colors
            foreach (Edge e in n.OutEdges)
                if (e.Target.Value != null)
                {
                    int nColor = (int)e.Target.Value;
                    remainingColors.Remove(nColor);
                }
            #endregion

            if (remainingColors.Count == 0)
                return false;

            foreach (int nColor in remainingColors)
            {
                n.Value = nColor;
                // go on to the next uncolored node, done when there is none
                Node next = NextUncolored(n);
                if (next == null || Coloring(next, nColors))
                    return true;
            }
            // take the color back
            n.Value = null;
            return false;
        }
        /// <summary>
        /// Helper function for Coloring
        /// Searches the colored nodes reachable from n for an uncolored target.
        /// </summary>
        /// <param name="n">node</param>
        /// <returns>uncolored node or null</returns>
        static Node NextUncolored(Node n)
        {
            List<Node> visited = new List<Node>();
            Stack<Node> stack = new Stack<Node>();
            visited.Add(n);
            stack.Push(n);
            while (stack.Count > 0)
                foreach (Edge e in stack.Pop().OutEdges)
                    if (e.Target.Value == null)
                        return e.Target;
                    else if (!visited.Contains(e.Target))
                    {
                        visited.Add(e.Target);
                        stack.Push(e.Target);
                    }
            return null;
        }
        /// <param name="g">graph</param>
        /// <param name="nColors">colors</param>
        /// <returns>success</returns>
        static bool Coloring(Graph g, int nColors)
        {
            // clear values
            foreach (Node node in g.Nodes)
                node.Value = null;

            // The first node gets colour 0, so the graph must have at least one node.
            g.Nodes[0].Value = 0;

            // assign value of first node (= color)
            if (!Coloring(g.Nodes[0], nColors))
                return false;
            // nodes of other components start a search of their own
            foreach (Node n in g.Nodes)
                if (n.Value == null && !Coloring(n, nColors))
                    return false;

            foreach (Node n in g.Nodes)
            {
                // set color to color with value = assigned color
                int val = (int)n.Value;
                // A colour index is cast to KnownColor, so index 0 does not map to a valid named
                // colour.
                n.Color = Color.FromKnownColor((KnownColor)val);
            }
            return true;
        }
        /// <param name="g">graph</param>
        /// <param name="start">start node</param>
        /// <returns>correct path?</returns>
        public static List<Edge> EulerPath(Graph g, Node start)
        {
            Node end = null;
            // A start with odd balance must be a path start, and CheckForEulerPath must find its
            // unique end; a balanced start needs a full Euler cycle.
            if ((g.Directed && start.InEdges.Count == start.OutEdges.Count - 1) ||
                (!g.Directed && start.InEdges.Count % 2 == 1))
            {
                end = CheckForEulerPath(g, start);
                if (end == null)
                    return null;
            }
            else if ((g.Directed && start.InEdges.Count == start.OutEdges.Count) ||
                (!g.Directed && start.InEdges.Count % 2 == 0))
            {
                if (!CheckForEulerCycle(g))
                    return null;
            }
            else
                return null;

            // initialize markers
            foreach (Edge e in g.Edges)
                e.Value = null;

            // A node's Value holds how many of its outgoing edges are still unused.
            foreach (Node node in g.Nodes)
                node.Value = node.OutEdges.Count;

            return FindEulerPath(g, start, end); 
        }

        private static List<Edge> FindEulerPath(Graph g, Node s, Node e)
        {
            // check for eulerian cycle
            if (e == null)
                e = s;
            // With e null this is a cycle search, so the walk returns to s.
            List<Edge> path = FindPath(s, e, g.Directed);
            List<Edge> c = new List<Edge>();
            int idx = 0;
            while (true)
            {
                // Each sub-tour is spliced into the main circuit at the position where its start
                // node occurs, which is Hierholzer's method.
                c.InsertRange(idx, path);
                // The walk stops once the circuit holds as many edges as the graph; for an
                // undirected graph each edge is used once in either direction.
                if (c.Count >= g.Edges.Count)
                    break;
                // an empty sub-tour means that no unused edge can be reached: the edges are not
                // connected, so there is no Euler path
                if (path.Count == 0)
                    return null;
                // find node in cycle with outgoing free edges
                s = null;
                e = null;
                for (int i = idx; i < c.Count; i++)
                {
                    Edge edge = c[i];
                    // Looks for a node on the circuit that still has unused edges, from which to
                    // begin the next sub-tour.
                    if ((int)edge.Source.Value > 0)
                    {
                        s = edge.Source;
                        e = s;
                        idx = i;
                        break;
                    }
                }
                if (e == null)
                {
                    e = c[c.Count - 1].Target;
                    s = e;
                    idx = c.Count;
                }
                path = FindPath(s, e, g.Directed);
            }

            for (int i = 0; i < c.Count; i++)
            {
                // Edge Value becomes the edge's position in the circuit, replacing the used
                // marker.
                c[i].Value = i;
            }
            return c;
        }

        /// <param name="start">start</param>
        /// <param name="end">end</param>
        /// <returns></returns>
        private static List<Edge> FindPath(Node start, Node end, bool bDirected)
        {
            // Get array of outgoing edges on this node, which are not 'MarkedEdge'
            List<Edge> result = new List<Edge>();
            // start with s
            Node current = start;
            do
            {
                // count unused outgoing edges
                current.Value = (int)current.Value - 1;
                // mark one of the outgoing edges which is not already marked
                foreach (Edge edge in current.OutEdges)
                    if (edge.Value == null)
                    {
                        // The reverse edge object of an undirected edge shares its Value, so it
                        // is marked, too.
                        edge.Value = true;
                        result.Add(edge);
                        current = edge.Target;
                        if (bDirected)
                            break; // done!
                        else
                        {
                            // if undirected, the edge is used at the target node, too
                            // count unused outgoing edges
                            current.Value = (int)current.Value - 1;
                            break; // done!
                        }
                    }
            } while (current != end);
            return result;
             
        }
        #endregion

        #region 2-coloring
        /// <summary>
        /// Recursively colors the node and all nodes reachable from it
        /// with alternating colors.
        /// If a target node already has the same color, an exception is thrown.
        /// The color is the bool value of the node.
        /// </summary>
        /// <param name="g">graph</param>
        /// <param name="n">node</param>
        /// <param name="bColor">color of the node</param>
        private static void TwoColoringInt(Graph g, Node n, bool bColor)
        {
            // set color of node
            n.Value = bColor;
            // color all outgoing nodes successively
            foreach (Edge edge in n.OutEdges)
                if (edge.Target.Value == null)
                    TwoColoringInt(g, edge.Target, !bColor);
                else
                    // check whether node already has another color
                    if ((bool)edge.Target.Value == bColor)
                        throw new Exception();
        }
        /// <summary>
        /// this is pretty much the same as above, but looped
        /// The color is the bool value of the node, the nodes to visit are kept on a stack.
        /// If a target node already has the same color, an exception is thrown.
        /// </summary>
        /// <param name="g">graph</param>
        private static void TwoColoringIterative(Graph g)
        {
            #region clear visits
            // clear all node visits
            foreach (Node node in g.Nodes)
                node.Value = null;
            #endregion

            if (g.Nodes.Count == 0)
                return;

            // get first node of graph
            Node start = g.Nodes[0];
            // Depth-first order with an explicit stack; a node gets its colour when pushed, so it
            // is never pushed twice.
            Stack<Node> buff = new Stack<Node>();
            // push first node onto stack,
            buff.Push(start);
            // mark first node with true value
            start.Value = true;

            // while the stack is not empty
            while (buff.Count > 0)
            {
                // remove node from stack
                Node k = buff.Pop();
                // bool value of origin node
                bool mark = (bool)k.Value;
                // for every outgoing edge from node
                foreach (Edge e in k.OutEdges)
                {
                    Node n = e.Target;
                    // if target node has not been visited yet,i.e has value null
                    if (n.Value == null)
                    {
                        // add target node to stack and
                        buff.Push(n);
                        // mark with alternating value
                        n.Value = !mark;
                        // if target node value is same as origin node value
                    }
                    else if ((bool)n.Value == mark)
                        // graph not two colorable
                        throw new Exception();
                }
                // when a component is done, go on with the next node that has no colour yet
                if (buff.Count == 0)
                    foreach (Node node in g.Nodes)
                        if (node.Value == null)
                        {
                            buff.Push(node);
                            node.Value = true;
                            break;
                        }
                // if all nodes have been visited with alternating values, graph must be two colorable
            }
        }
        #endregion

        #region DFS

        /// <param name="g">graph</param>
        /// <param name="s">start node</param>
        public static void DepthFirstSearchIterativ(Graph g, Node s)
        {
            // create Stack for unvisited nodes
            Stack<Node> stack = new Stack<Node>();
            // add start node to stack
            s.Value = true;
            // Nodes are marked when pushed rather than when popped, so each node enters the stack
            // only once; Value must be null on unvisited nodes beforehand.
            stack.Push(s);

            // while Stack nicht leer,
            while (stack.Count > 0)
            {
                // nächsten Knoten v vom Stack entfernen
                Node v = stack.Pop();

                foreach (Edge e in v.OutEdges)
                {
                    Node z = e.Target;
                    // falls z noch nicht besucht wurde, als besucht markieren und auf den Stapel legen
                    if (z.Value == null)
                    {
                        z.Value = true;
                        stack.Push(z);
                        
                    }
                }
            }
        }

        /// <summary>
        /// DFS - Zusammenhangskomponenten, jdoch nicht zugeordnet
        /// </summary>
        /// <param name="g">graph</param>
        /// <param name="s">start node</param>
        /// <param name="idx">index of current component</param>
        public static void Zusammenhangskomponenten(Graph g, Node s, int idx)
        {
            Stack<Node> stack = new Stack<Node>();
            stack.Push(s);

            while (stack.Count > 0)
            {
                Node v = stack.Pop();
                v.Value = idx;

                foreach (Edge e in v.OutEdges)
                {
                    Node z = e.Target;
                    if (z.Value == null)
                    {
                        // The edge that reaches a new node is marked, so the marked edges form a
                        // spanning tree of the component.
                        e.Value = true;
                        z.Value = idx;
                        stack.Push(z);
                    }

                }
            }
        }

        /// <param name="g">graph</param>
        /// <param name="s">start node</param>
        public static void DepthFirstSearch(Graph g, Node s)
        {
            int nPre = 0;
            int nPost = 0;
            DepthFirstSearchInt(g, s, ref nPre, ref nPost);
        }
        /// <param name="g">graph</param>
        /// <param name="s">start node</param>
        /// <param name="nPre">visited</param>
        /// <param name="nPost">finished</param>
        private static void DepthFirstSearchInt(Graph g, Node s,
            ref int nPre,ref int nPost)
        {
            // Value holds {preorder number, postorder number}; the second stays -1 until the node
            // finishes. The caller must have cleared Value to null first.
            s.Value = new int[2] { nPre++, -1 };
            foreach (Edge e in s.OutEdges)
                if (e.Target.Value == null)
                    DepthFirstSearchInt(g, e.Target, 
                        ref nPre,ref nPost);
            int[] intarray = (int[])s.Value;
            // Postorder numbers are given on return, so a node finishes after all its descendants.
            intarray[1] = nPost++;
        }

        /// <summary>
        /// Builds the circle by following the predecessors stored in 'Value'
        /// until the start node is reached again.
        /// </summary>
        /// <param name="start">start node</param>
        /// <returns>circle</returns>
        private static List<Node> BuildCircle(Node start)
        {
            List<Node> circle = new List<Node>();
            // Follows predecessor links stored in Value, collecting nodes in reverse, up to and
            // including the node whose predecessor is start.
            Node n = start;
            do
            {
                circle.Insert(0, n);
                n = (Node)n.Value;
            } while (n != start);
            return circle;
        }

        #endregion

        #region BF

        /// <summary>
        /// Durchmesser
        /// </summary>
        /// <param name="g">graph</param>
        /// <param name="s">source node</param>
        /// <param name="d">maximum distance</param>
        /// <returns></returns>
        public static Node Durchmesser(Graph g, Node s, out int d)
        {
            // clear values
            foreach (Node n in g.Nodes)
                n.Value = null;
            Queue<Node> qu = new Queue<Node>();
            qu.Enqueue(s);
            // Value holds the breadth-first hop count from s; the farthest node found is returned,
            // with its distance in d.
            s.Value = 0;
            d = 0;
            Node result = s;
            while (qu.Count > 0)
            {
                Node k = qu.Dequeue();
                foreach (Edge e in k.OutEdges)
                {
                    Node n = e.Target;
                    if (n.Value == null)
                    {
                        // Breadth-first search reaches nodes in order of hop count, so dist is the
                        // shortest number of edges to n.
                        int dist = (int)k.Value + 1;
                        if (dist > d)
                        {
                            d = dist;
                            result = n;
                        }
                        n.Value = dist;
                        qu.Enqueue(n);
                    }
                }
            }
            return result;
        }


        /// <param name="g">graph</param>
        /// <param name="s">source node</param>
        /// <param name="t">target node</param>
        /// <returns>path from source to target</returns>
        public static List<Node> Breitensuche(Graph g, Node s, Node t)
        {
            // clear values
            foreach (Node n in g.Nodes)
                n.Value = null;
            // create empty queue
            Queue<Node> qu = new Queue<Node>();
            // add source node to queue
            qu.Enqueue(s);
            // while queue is not empty
            while (qu.Count > 0)
            {
                // remove front node
                Node k = qu.Dequeue();
                // for each outgoing edge from node
                foreach (Edge e in k.OutEdges)
                {
                    // take target and check whether one of the following states
                    Node n = e.Target;
                    // target node not origin node
                    // target node not already visited
                    if (n != s && n.Value == null)
                    {
                        // mark with predecessor
                        n.Value = k;
                        // add node to buffer
                        qu.Enqueue(n);
                    }
                    // target node is node one of the found paths
                    if (n == t)
                    {
                        // Checked for every edge, so it also fires for an already visited target;
                        // the predecessor chain is still valid.
                        return BuildPath(n);
                    }            
                }
            }
            // no path found
            return null;
        }
        /// <param name="n">node</param>
        /// <returns>path</returns>
        private static List<Node> BuildPath(Node n)
        {
            // make empty path
            List<Node> path = new List<Node>();
            // for nodes on path
            while (n != null)
            {
                // build the path from the reverse order
                path.Insert(0, n);
                // fetch step before
                n = (Node)n.Value;
            }
            return path;
        }
        /// <param name="n">node</param>
        /// <returns>path</returns>
        private static List<Node> BuildPathDijkstra(Node n)
        {
            // make empty path
            List<Node> path = new List<Node>();
            // for nodes on path
            while (n != null)
            {
                // build the path from the reverse order
                path.Insert(0, n);
                // fetch step before
                n = (Node)n.Value;
            }
            return path;
        }
        #endregion

        #region Dijkstra
        /// <summary>
        /// Using Node Value as "Parent"
        /// </summary>
        /// <param name="g">graph</param>
        /// <param name="src">source node</param>
        /// <param name="trg">target node</param>
        /// <returns>path</returns>
        public static List<Node> Dijkstra(Graph g, Node src, Node trg)
        {
            // The heap orders nodes by Weight, which holds the tentative distance from src.
            g.Nodes.NodeComparison = delegate(Node x, Node y)
            {
                return x.Weight.CompareTo(y.Weight);
            };
            // for all nodes in graph
            foreach (Node n in g.Nodes)
            {
                // set node value to null
                n.Value = null;
                // set node weight to infinity
                n.Weight = float.PositiveInfinity;
            }
            // set source weight to zero
            src.Weight = 0;
            // create node heap
            NodeHeap nodeHeap = new NodeHeap(g.Nodes.ToArray());
            // while node heap not empty
            while (nodeHeap.Count > 0)
            {
                // remove minimum from heap
                Node n = nodeHeap.RemoveMin();
                // the remaining nodes cannot be reached from the source
                if (float.IsPositiveInfinity(n.Weight))
                    break;
                // for all nodes adjacent from node
                foreach (Edge e in n.OutEdges)
                {
                    Node z = e.Target;
                    // relax
                    // if weight of "target" is greater than weight of "n" plus edge "e" weight
                    if (z.Weight > (n.Weight + e.Weight))
                    {
                        // set new weight on "target" node, may need to heapify,
                        // update node heap
                        z.Weight = n.Weight + e.Weight;
                        z.Value = n;
                        // The improved node is repositioned in the heap after its weight drops;
                        // edge weights must be non-negative for the popped distances to be final.
                        nodeHeap.Heapify(z);
                    }
                }
                // if node n is the target, return path to target
                if (n == trg)
                {
                    // Returns as soon as the target is popped, because its distance is final then;
                    // predecessors are followed back to src, whose Value is null.
                    return BuildPathDijkstra(n);
                }    
            }
            return null;
        }
        #endregion
    }
}
