/*
 * Checks each GraphAlgorithms routine on small graphs built from short edge strings. Make turns a
 * string such as "a-b:4 b-c" into a graph, and it reuses a node whenever Find already knows its
 * label. Labels joins a node sequence into one space-separated string, so a whole path or order
 * can be compared in one assertion. Some routines return their result. Others leave it on the
 * nodes in Value, Color or Position, and the tests read those back in node insertion order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using GraphLibrary;
using Xunit;
using Algo = GraphAlgorithms.GraphAlgorithms;

namespace GraphTests
{
    public class GraphAlgorithmsTests
    {
        // "a-b:4 b-c" makes the nodes in order of appearance and the edges with their weights
        static Graph Make(bool bDirected, string edges)
        {
            Graph g = new Graph(bDirected);
            foreach (string edge in edges.Split(' '))
            {
                // Splitting on both '-' and ':' gives two parts for "b-c" and three for "a-b:4",
                // where the third part is the weight.
                string[] parts = edge.Split('-', ':');
                // Find runs before Add for each end, so a label seen earlier maps to the same node
                // and nodes keep their order of first appearance.
                Edge e = g.Edges.Add(Find(g, parts[0]) ?? g.Nodes.Add(parts[0]), Find(g, parts[1]) ?? g.Nodes.Add(parts[1]));
                if (parts.Length > 2)
                    e.Weight = float.Parse(parts[2]);
            }
            return g;
        }

        static Node Find(Graph g, string label)
        {
            return g.Nodes.ToArray().FirstOrDefault(n => n.Label == label);
        }

        static string Labels(IEnumerable<Node> nodes)
        {
            // A null sequence stays null, so Assert.Null can still check a routine that found
            // nothing.
            return nodes == null ? null : string.Join(" ", nodes.Select(n => n.Label));
        }

        /// <summary>
        /// The cheapest tree keeps a-c, b-c, d-e and b-d, which is 1 + 2 + 3 + 5 = 11. a-b at 4
        /// would close the circle a-b-c, and c-d at 8 would close b-c-d.
        /// </summary>
        const string Tree = "a-b:4 a-c:1 b-c:2 b-d:5 c-d:8 d-e:3";

        public static IEnumerable<object[]> SpanningTrees()
        {
            yield return new object[] { new Func<Graph, List<Edge>>(Algo.PrimAlgorithm) };
            yield return new object[] { new Func<Graph, List<Edge>>(Algo.KruskalAlgorithmNaive) };
            yield return new object[] { new Func<Graph, List<Edge>>(Algo.KruskalAlgorithm) };
        }

        [Theory]
        [MemberData(nameof(SpanningTrees))]
        public void MinimumSpanningTree(Func<Graph, List<Edge>> algorithm)
        {
            List<Edge> edges = algorithm(Make(false, Tree));
            // Five nodes need exactly four tree edges.
            Assert.Equal(4, edges.Count);
            Assert.Equal(11, edges.Sum(e => e.Weight));
        }

        [Fact]
        public void PrimStopsWhenNothingMoreIsReachable()
        {
            // r has no edge, so the tree can only hold p-q.
            Graph g = Make(false, "p-q:1");
            g.Nodes.Add("r");
            Assert.Equal("p <-> q", string.Join(",", Algo.PrimAlgorithm(g)));
        }

        [Fact]
        public void TopologicalSort()
        {
            Graph dag = Make(true, "c-a a-b c-b b-d");
            Assert.True(Algo.TopologicalSort(dag));
            // The order is read from the nodes' Y positions. c has no incoming edge, a needs c, b
            // needs a and c, and d needs b.
            Assert.Equal("c a b d", Labels(dag.Nodes.ToArray().OrderBy(n => n.Position.Y)));

            // a, b and c form a directed circle, so no order exists and the routine reports false.
            Assert.False(Algo.TopologicalSort(Make(true, "a-b b-c c-a c-d")));
        }

        [Fact]
        public void ShortestCircle()
        {
            Graph g = Make(true, "a-b b-c c-a a-d d-e e-f f-a");
            // From a, the triangle closes after three edges, before the four-edge circle through
            // d, and the start node comes last in the list.
            Assert.Equal("b c a", Labels(Algo.ShortestCircle(g, Find(g, "a"))));
            // Only the longer circle passes through d. It is listed from d's successor e round to
            // d.
            Assert.Equal("e f a d", Labels(Algo.ShortestCircle(g, Find(g, "d"))));

            Graph line = Make(true, "a-b b-c");
            Assert.Null(Algo.ShortestCircle(line, Find(line, "a")));
        }

        [Fact]
        public void TwoColoring()
        {
            Graph square = Make(false, "a-b b-c c-d d-a");
            Assert.True(Algo.TwoColoring(square));
            // Neighbours alternate, so the colours in node order a, b, c, d are red, green, red,
            // green.
            Assert.Equal(new[] { Color.Red, Color.Green, Color.Red, Color.Green }, square.Nodes.ToArray().Select(n => n.Color));

            Assert.False(Algo.TwoColoring(Make(false, "a-b b-c c-a")));
            // two components, the second not reachable from the first node
            Graph two = Make(false, "a-b c-d");
            Assert.True(Algo.TwoColoring(two));
            // c starts red again, so the colouring restarts on nodes the first search did not
            // reach.
            Assert.Equal(new[] { Color.Red, Color.Green, Color.Red, Color.Green }, two.Nodes.ToArray().Select(n => n.Color));
        }

        [Fact]
        public void HamiltonCycle()
        {
            int count;
            Graph g = Make(false, "a-b a-c b-d c-d b-c");
            // a-b-d-c-a visits all four nodes and leaves b-c unused.
            Assert.Equal("a b d c", Labels(Algo.HamiltonCycle(g, out count)));
            Assert.Equal(4, count);

            // b, c and d each touch only a, so no cycle can pass through them.
            Assert.Null(Algo.HamiltonCycle(Make(false, "a-b a-c a-d"), out count));
        }

        [Fact]
        public void TSP()
        {
            Graph g = Make(false, "a-b:1 b-c:1 c-d:1 d-a:1 a-c:5 b-d:5");
            // The outer square costs 4, and both tours using the diagonals cost 1 + 5 + 1 + 5 =
            // 12. The tour ends back at a.
            Assert.Equal("b c d a", Labels(Algo.TSP(g, Find(g, "a"))));

            Graph star = Make(false, "a-b:1 a-c:1");
            // A tour from a would have to leave b or c by a second edge, and neither has one.
            Assert.Null(Algo.TSP(star, Find(star, "a")));
        }

        [Theory]
        [InlineData("a-b b-c c-d d-a", 2)]
        [InlineData("a-b b-c c-d d-e e-a", 3)]
        [InlineData("a-b b-c c-a", 3)]
        [InlineData("a-b c-d", 2)]
        public void Coloring(string edges, int colors)
        {
            Graph g = Make(false, edges);
            Assert.Equal(colors, Algo.Coloring(g));
            foreach (Node n in g.Nodes)
            {
                // The colour index sits in Value, must lie below the returned count, and picks the
                // KnownColor with that number.
                Assert.InRange((int)n.Value, 0, colors - 1);
                Assert.Equal(Color.FromKnownColor((KnownColor)(int)n.Value), n.Color);
            }
            foreach (Edge e in g.Edges)
                Assert.NotEqual(e.Source.Value, e.Target.Value);
        }

        /// <summary>
        /// Checks that the path uses as many edges as the graph has, starts at start, and links
        /// each edge's target to the next edge's source. It also checks that every graph edge
        /// equals some path edge.
        /// </summary>
        static void AssertEulerPath(Graph g, List<Edge> path, Node start)
        {
            Assert.Equal(g.Edges.Count, path.Count);
            Assert.Same(start, path[0].Source);
            for (int i = 1; i < path.Count; i++)
                Assert.Same(path[i - 1].Target, path[i].Source);
            Assert.Equal(g.Edges.Count, g.Edges.ToArray().Count(e => path.Any(p => p.Equals(e))));
        }

        [Fact]
        public async Task EulerPath()
        {
            // two triangles through a: a cycle from a
            Graph cycle = Make(false, "a-b b-c c-a a-d d-e e-a");
            Node a = Find(cycle, "a");
            List<Edge> path = Algo.EulerPath(cycle, a);
            AssertEulerPath(cycle, path, a);
            // Every degree is even, so the path returns to its start.
            Assert.Same(a, path[path.Count - 1].Target);

            // odd degrees at b and e: a path from b to e
            Graph open = Make(false, "a-b b-c c-a a-d d-e e-a b-e");
            Node b = Find(open, "b");
            path = Algo.EulerPath(open, b);
            AssertEulerPath(open, path, b);
            Assert.Equal("e", path[path.Count - 1].Target.Label);

            Graph directed = Make(true, "a-b b-c c-a c-d");
            // c has one more outgoing edge than incoming edges and d one more incoming, so the
            // directed path must start at c.
            AssertEulerPath(directed, Algo.EulerPath(directed, Find(directed, "c")), Find(directed, "c"));

            // With two odd-degree nodes, the path can only start at one of them, and a is not one.
            Assert.Null(Algo.EulerPath(open, Find(open, "a")));
            Graph star = Make(false, "a-b a-c a-d");
            // a has degree 3 and b, c and d degree 1, so four odd nodes leave no path.
            Assert.Null(Algo.EulerPath(star, Find(star, "b")));
            // even degrees everywhere, but two disjoint circles: no Euler cycle, and no endless loop
            Graph circles = Make(false, "a-b b-c c-a d-e e-f f-d");
            // The search runs on a worker task, so a search that never ends fails the test after
            // ten seconds instead of hanging it.
            Task<List<Edge>> search = Task.Run(() => Algo.EulerPath(circles, Find(circles, "a")));
            Assert.Same(search, await Task.WhenAny(search, Task.Delay(10000)));
            Assert.Null(await search);
        }

        static void ClearValues(Graph g)
        {
            foreach (Node n in g.Nodes)
                n.Value = null;
        }

        [Fact]
        public void DepthFirstSearches()
        {
            // x only has an edge into a, so a search from a cannot reach it.
            Graph g = Make(true, "a-b a-c b-d x-a");
            ClearValues(g);
            Algo.DepthFirstSearchIterativ(g, Find(g, "a"));
            // ClearValues resets Value first, so a non-null Value marks exactly the visited nodes.
            Assert.Equal("a b c d", Labels(g.Nodes.ToArray().Where(n => n.Value != null)));

            Graph u = Make(false, "a-b b-c c-a d-e");
            ClearValues(u);
            Algo.Zusammenhangskomponenten(u, Find(u, "a"), 1);
            Algo.Zusammenhangskomponenten(u, Find(u, "d"), 2);
            Assert.Equal(new object[] { 1, 1, 1, 2, 2 }, u.Nodes.ToArray().Select(n => n.Value));
            // Three true edges are the edges of a spanning forest of five nodes in two parts: two
            // for the triangle and one for d-e.
            Assert.Equal(3, u.Edges.ToArray().Count(e => true.Equals(e.Value)));

            ClearValues(g);
            Algo.DepthFirstSearch(g, Find(g, "a"));
            int[] pre = g.Nodes.ToArray().Where(n => n.Value != null).Select(n => ((int[])n.Value)[0]).ToArray();
            int[] post = g.Nodes.ToArray().Where(n => n.Value != null).Select(n => ((int[])n.Value)[1]).ToArray();
            // Visiting a, b, d and then c gives first numbers a0 b1 d2 c3 and second numbers d0 b1
            // c2 a3. Here they are listed in node order a, b, c, d.
            Assert.Equal(new[] { 0, 1, 3, 2 }, pre);
            Assert.Equal(new[] { 3, 1, 2, 0 }, post);
        }

        [Fact]
        public void Durchmesser()
        {
            Graph g = Make(false, "a-b b-c c-d a-e e-c");
            int d;
            // d lies three edges from a, along a-b-c-d or a-e-c-d, which is further than any other
            // node. That distance comes back through d.
            Assert.Equal("d", Algo.Durchmesser(g, Find(g, "a"), out d).Label);
            Assert.Equal(3, d);
        }

        [Fact]
        public void Breitensuche()
        {
            Graph g = Make(true, "a-b b-c c-d a-e e-d");
            // a-e-d takes two edges, against three for a-b-c-d.
            Assert.Equal("a e d", Labels(Algo.Breitensuche(g, Find(g, "a"), Find(g, "d"))));
            // The edges are directed, so nothing leads from d back to a.
            Assert.Null(Algo.Breitensuche(g, Find(g, "d"), Find(g, "a")));
        }

        [Fact]
        public void Dijkstra()
        {
            Graph g = Make(true, "a-b:4 a-c:1 c-b:2 b-d:1 c-d:5");
            // a-c-b-d costs 1 + 2 + 1 = 4, beating a-b-d at 5 and a-c-d at 6. The total is left in
            // the target's Weight.
            Assert.Equal("a c b d", Labels(Algo.Dijkstra(g, Find(g, "a"), Find(g, "d"))));
            Assert.Equal(4, Find(g, "d").Weight);

            Graph apart = Make(true, "y-z");
            Node x = apart.Nodes.Add("x");
            // x has no edges, so z cannot be reached.
            Assert.Null(Algo.Dijkstra(apart, x, Find(apart, "z")));
        }
    }
}
