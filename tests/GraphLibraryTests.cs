/*
 * Checks the Graph, Node and Edge model directly, without drawing: building, adjacency lists,
 * removal, enumeration guards, comparison and XML persistence. An undirected edge is reachable
 * from both ends as a reversed twin, and several tests check it through the other node's lists.
 * SampleGraph and AssertSampleGraph work as a pair, so the file and byte round trips check the
 * same values. The assembly attribute turns off parallel runs for every test class here, including
 * those that show a form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using GraphLibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GraphTests
{
    public class GraphLibraryTests
    {
        [Fact]
        public void BuildGraph()
        {
            Graph g = new Graph(true);
            Node a = g.Nodes.Add("a");
            Node b = g.Nodes.Add(Color.Red, new Point(10, 20), "b");
            Edge e = g.Edges.Add(a, b);
            e.Label = "ab";
            e.Weight = 2.5f;
            e.Color = Color.Blue;
            e.Value = 7;
            a.Position = new Point(3, 4);

            Assert.True(g.Directed);
            Assert.False(new Graph().Directed);
            Assert.Equal(2, g.Nodes.Count);
            Assert.Same(b, g.Nodes[1]);
            // Indexes outside 0 to Count-1 give null instead of throwing.
            Assert.Null(g.Nodes[2]);
            Assert.Null(g.Nodes[-1]);
            Assert.Same(e, g.Edges[0]);
            Assert.Null(g.Edges[1]);
            Assert.Equal(Color.Red, b.Color);
            Assert.Equal(new Point(10, 20), b.Position);
            Assert.Equal(new Point(3, 4), a.Position);
            Assert.Equal("b", b.Label);
            Assert.Same(a, e.Source);
            Assert.Same(b, e.Target);
            Assert.Equal("ab", e.Label);
            Assert.Equal(2.5f, e.Weight);
            Assert.Equal(Color.Blue, e.Color);
            Assert.Equal(7, e.Value);
            // Directed edges print with "->" and undirected ones with "<->".
            Assert.Equal("a -> b", e.ToString());
        }

        [Fact]
        public void SelfLoopAndDuplicateEdgesThrow()
        {
            Graph u = new Graph(false);
            Node a = u.Nodes.Add("a"), b = u.Nodes.Add("b");
            u.Edges.Add(a, b);
            Assert.Throws<Exception>(() => u.Edges.Add(a, a));
            Assert.Throws<Exception>(() => u.Edges.Add(a, b));
            // In an undirected graph b-a is the same edge as a-b, so it counts as a duplicate.
            Assert.Throws<Exception>(() => u.Edges.Add(b, a));

            Graph d = new Graph(true);
            Node x = d.Nodes.Add("x"), y = d.Nodes.Add("y");
            d.Edges.Add(x, y);
            // Opposite directions are separate edges in a directed graph. Only an exact repeat
            // throws.
            d.Edges.Add(y, x);
            Assert.Throws<Exception>(() => d.Edges.Add(x, y));
            Assert.Equal(2, d.Edges.Count);
        }

        [Fact]
        public void RemoveNodesAndEdges()
        {
            Graph g = new Graph(false);
            Node a = g.Nodes.Add("a"), b = g.Nodes.Add("b"), c = g.Nodes.Add("c");
            Edge ab = g.Edges.Add(a, b);
            g.Edges.Add(b, c);
            g.Edges.Add(c, a);

            // Out-of-range removals are ignored, so both counts stay at 3.
            g.Nodes.RemoveAt(3);
            g.Edges.RemoveAt(-1);
            Assert.Equal(3, g.Nodes.Count);
            Assert.Equal(3, g.Edges.Count);

            // the reversed twin of a-b leaves a's in-list and b's out-list too
            g.Edges.Remove(ab);
            Assert.Equal(2, g.Edges.Count);
            Assert.Null(a.OutEdges[b]);
            Assert.Null(a.InEdges[b]);
            Assert.Null(b.OutEdges[a]);
            Assert.Null(b.InEdges[a]);

            g.Nodes.Remove(c);
            Assert.Equal(2, g.Nodes.Count);
            // Removing c takes b-c and c-a with it, the last two edges.
            Assert.Equal(0, g.Edges.Count);
            Assert.Equal(0, a.OutEdges.Count + a.InEdges.Count + b.OutEdges.Count + b.InEdges.Count);

            g.Edges.Add(a, b);
            g.Edges.RemoveAt(0);
            Assert.Equal(0, g.Edges.Count);
        }

        static void AssertChangeBreaksLoop(IEnumerable set, Action change)
        {
            // The exception comes on the enumerator's next step after the first change, so each
            // change runs once.
            Assert.Throws<InvalidOperationException>(() =>
            {
                foreach (object o in set)
                    change();
            });
        }

        [Fact]
        public void ChangeDuringForeachThrows()
        {
            Graph g = new Graph(true);
            Node a = g.Nodes.Add("a"), b = g.Nodes.Add("b"), c = g.Nodes.Add("c"), d = g.Nodes.Add("d");
            g.Edges.Add(a, b);
            g.Edges.Add(b, c);
            g.Edges.Add(c, d);

            AssertChangeBreaksLoop(g.Nodes, () => g.Nodes.Add("x"));
            AssertChangeBreaksLoop(b.OutEdges, () => g.Edges.Add(b, a));
            AssertChangeBreaksLoop(b.InEdges, () => g.Edges.Remove(b.InEdges[a]));
            AssertChangeBreaksLoop(g.Edges, () => g.Edges.Add(d, a));
            AssertChangeBreaksLoop(g.Edges, () => g.Edges.Remove(g.Edges[0]));
            AssertChangeBreaksLoop(g.Edges, () => g.Nodes.Remove(d));
            // Edge count: 3, add b-a, remove a-b, add d-a, remove one edge, then d leaves with c-d
            // and d-a, so 3 + 1 - 1 + 1 - 1 - 2 = 1.
            Assert.Equal(1, g.Edges.Count);
        }

        [Fact]
        public void AdjacencyFromBothEnds()
        {
            Graph d = new Graph(true);
            Node a = d.Nodes.Add("a"), b = d.Nodes.Add("b");
            Edge ab = d.Edges.Add(a, b);
            // A directed edge appears only in its source's out-list and its target's in-list.
            Assert.Same(ab, a.OutEdges[b]);
            Assert.Same(ab, b.InEdges[a]);
            Assert.Null(b.OutEdges[a]);
            Assert.Null(a.InEdges[b]);

            Graph u = new Graph(false);
            Node x = u.Nodes.Add("x"), y = u.Nodes.Add("y");
            Edge xy = u.Edges.Add(x, y);
            xy.Weight = 3;
            Assert.Same(xy, x.OutEdges[y]);
            // y's out-list holds xy reversed, from y to x, and it carries the weight 3 set on xy.
            Assert.Same(y, y.OutEdges[x].Source);
            Assert.Same(x, y.OutEdges[x].Target);
            Assert.Equal(3, y.OutEdges[x].Weight);
            Assert.NotNull(x.InEdges[y]);
            Assert.Equal("x <-> y", xy.ToString());
        }

        [Fact]
        public void CompareToNeedsComparison()
        {
            Graph g = new Graph(true);
            Node a = g.Nodes.Add("a"), b = g.Nodes.Add("b");
            Edge ab = g.Edges.Add(a, b), ba = g.Edges.Add(b, a);
            a.Weight = 1;
            b.Weight = 2;
            ab.Weight = 5;
            ba.Weight = 4;
            // With no comparison set on the collections, CompareTo throws.
            Assert.Throws<Exception>(() => a.CompareTo(b));
            Assert.Throws<Exception>(() => ab.CompareTo(ba));

            g.Nodes.NodeComparison = (x, y) => x.Weight.CompareTo(y.Weight);
            g.Edges.EdgeComparison = (x, y) => x.Weight.CompareTo(y.Weight);
            Assert.True(a.CompareTo(b) < 0);
            // ab's weight 5 is above ba's 4.
            Assert.True(ab.CompareTo(ba) > 0);
            // Comparing a node with an edge throws even with both comparisons set.
            Assert.Throws<Exception>(() => a.CompareTo(ab));
        }

        static Graph SampleGraph()
        {
            Graph g = new Graph(true);
            Node a = g.Nodes.Add(Color.Red, new Point(10, 20), "a");
            Node b = g.Nodes.Add(Color.Green, new Point(-5, 40), "b");
            a.Weight = 1.5f;
            Edge e = g.Edges.Add(b, a);
            e.Label = "ba";
            e.Weight = 4;
            e.Color = Color.Blue;
            return g;
        }

        static void AssertSampleGraph(Graph g)
        {
            Assert.True(g.Directed);
            Assert.Equal(2, g.Nodes.Count);
            Node a = g.Nodes[0], b = g.Nodes[1];
            Assert.Equal("a", a.Label);
            Assert.Equal(new Point(-5, 40), b.Position);
            // Color equality also compares names, so only ARGB values are checked after loading.
            Assert.Equal(Color.Red.ToArgb(), a.Color.ToArgb());
            Assert.Equal(1.5f, a.Weight);
            Edge e = b.OutEdges[a];
            Assert.Equal("ba", e.Label);
            Assert.Equal(4, e.Weight);
            Assert.Equal(Color.Blue.ToArgb(), e.Color.ToArgb());
            // The edge stays one-way after reloading.
            Assert.Null(a.OutEdges[b]);
        }

        [Fact]
        public void XmlFileRoundTrip()
        {
            string file = Path.GetTempFileName();
            try
            {
                SampleGraph().SaveToXml(file);
                AssertSampleGraph(new Graph(file));

                Graph g = new Graph(false);
                g.Nodes.Add("old");
                // Loading must replace both the existing node and the undirected setting.
                g.LoadFromXml(file);
                AssertSampleGraph(g);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void XmlBytesRoundTrip()
        {
            // The bytes from GetXmlBytes go straight into the Graph constructor.
            AssertSampleGraph(new Graph(SampleGraph().GetXmlBytes()));
        }
    }
}
