/*
 * Checks GraphControl by showing it docked in a 400 by 300 form and reading pixels from
 * DrawToBitmap renderings. A subclass reaches the protected mouse handlers, so drags, pans and
 * double clicks can be replayed without real input. Each test gets its own form and temporary
 * file, and Dispose removes both. Node radius, colour and drawn position are inferred from single
 * pixels at known distances from the node centres.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GraphLibrary;
using Xunit;

namespace GraphTests
{
    /// <summary>
    /// Needs a display (xvfb-run): the control is shown in a form, as a program shows it.
    /// </summary>
    public class GraphControlTests : IDisposable
    {
        // Gives the tests the mouse calls that Windows Forms makes.
        class MouseControl : GraphControl
        {
            public void Mouse(string what, int x, int y)
            {
                // Every event uses the left button. A click count of 2 marks the double click.
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, what == "double" ? 2 : 1, x, y, 0);
                if (what == "down") OnMouseDown(e);
                if (what == "move") OnMouseMove(e);
                if (what == "up") OnMouseUp(e);
                if (what == "double") OnMouseDoubleClick(e);
            }
        }

        readonly Form _form = new Form();
        readonly MouseControl _control = new MouseControl();
        /// <summary>
        /// GetTempFileName creates an empty file. The WMF test deletes it first, so File.Exists
        /// later shows whether the control wrote one.
        /// </summary>
        readonly string _file = Path.GetTempFileName();

        public GraphControlTests()
        {
            _form.ClientSize = new Size(400, 300);
            _control.Dock = DockStyle.Fill;
            _form.Controls.Add(_control);
            _form.Show();
        }

        public void Dispose()
        {
            _form.Dispose();
            File.Delete(_file);
        }

        Bitmap Draw()
        {
            Bitmap b = new Bitmap(_control.Width, _control.Height);
            _control.DrawToBitmap(b, new Rectangle(0, 0, b.Width, b.Height));
            return b;
        }

        static Graph TwoNodes(bool bDirected)
        {
            Graph g = new Graph(bDirected);
            // a and b sit 200 pixels apart on row 100, so the edge midpoint is (200, 100).
            g.Nodes.Add(Color.Red, new Point(100, 100), "a");
            g.Nodes.Add(Color.Blue, new Point(300, 100), "b");
            g.Edges.Add(g.Nodes[0], g.Nodes[1]).Weight = 5;
            return g;
        }

        [Fact]
        public void ShowsGraph()
        {
            // without a graph: the message in a red ellipse
            Bitmap empty = Draw();
            Assert.Equal(SystemColors.Control.ToArgb(), empty.GetPixel(2, 2).ToArgb());
            Assert.Contains(Line(empty, 3, _control.Height / 2, 3), c => Color.FromArgb(c).R - Color.FromArgb(c).G > 100);

            int repaints = 0;
            _control.Invalidated += delegate { repaints++; };
            _control.Graph = TwoNodes(false);
            _control.Options = GraphControl.DisplayOptions.ShowEdgeWeights;
            Bitmap b = Draw();
            // The point 20 pixels below each centre is node colour and the point 40 below is white
            // background, so the default radius lies between 20 and 40.
            Assert.Equal(Color.Red.ToArgb(), b.GetPixel(100, 120).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), b.GetPixel(300, 120).ToArgb());
            Assert.Equal(Color.White.ToArgb(), b.GetPixel(100, 140).ToArgb());
            // With ShowEdgeWeights, the weight is drawn on light yellow at the edge midpoint.
            Assert.Contains(Line(b, 200, 100, 8), c => c == Color.LightYellow.ToArgb());

            // labels show only with their option
            _control.Options = GraphControl.DisplayOptions.ShowNothing;
            Assert.DoesNotContain(Line(Draw(), 100, 100, 10), c => c != Color.Red.ToArgb());
            _control.Options = GraphControl.DisplayOptions.ShowNodeLabels;
            Assert.Contains(Line(Draw(), 100, 100, 10), c => c != Color.Red.ToArgb());

            _control.NodeRadius = 45;
            // With radius 45, the point 40 below a's centre now falls inside the node.
            Assert.Equal(Color.Red.ToArgb(), Draw().GetPixel(100, 140).ToArgb());

            repaints = 0;
            _control.Graph.Nodes[1].Weight = 2;
            _control.Graph.Edges.Add(_control.Graph.Nodes[1], _control.Graph.Nodes.Add("c"));
            // Three changes to the graph (a node weight, a new node and a new edge) must give
            // exactly three repaints.
            Assert.Equal(3, repaints);
        }

        // the colours on a short horizontal line through (x, y)
        static List<int> Line(Bitmap b, int x, int y, int half)
        {
            List<int> colors = new List<int>();
            for (int i = x - half; i <= x + half; i++)
                colors.Add(b.GetPixel(i, y).ToArgb());
            return colors;
        }

        [Fact]
        public void DirectedEdgesGetArrowsAndReversePairsCurve()
        {
            _control.Graph = TwoNodes(false);
            Bitmap plain = Draw();
            _control.Graph = TwoNodes(true);
            Bitmap arrow = Draw();
            // Halfway along the edge the two drawings agree. Near b, whose centre is at x 300,
            // they differ where the arrowhead is.
            Assert.Equal(Line(plain, 150, 100, 10), Line(arrow, 150, 100, 10));
            Assert.NotEqual(Line(plain, 262, 104, 6), Line(arrow, 262, 104, 6));

            _control.Graph.Edges.Add(_control.Graph.Nodes[1], _control.Graph.Nodes[0]);
            Bitmap curved = Draw();
            // Once b->a is added the pair is drawn curved, so the straight-line midpoint shows
            // background.
            Assert.Equal(Color.White.ToArgb(), curved.GetPixel(150, 100).ToArgb());
        }

        [Fact]
        public void DragMovesNodeAndPanMovesView()
        {
            Graph g = TwoNodes(false);
            _control.Graph = g;
            // The press lands about 10 pixels from a's centre. The node moves by release minus
            // press, (160,165) - (110,95) = (50,70), which gives (150,170).
            _control.Mouse("down", 110, 95);
            _control.Mouse("move", 150, 150);
            _control.Mouse("up", 160, 165);
            Assert.Equal(new Point(150, 170), g.Nodes[0].Position);

            // This press hits empty space, so the view shifts by (20,-10) while node positions
            // stay unchanged.
            _control.Mouse("down", 20, 280);
            _control.Mouse("move", 40, 270);
            _control.Mouse("up", 40, 270);
            Assert.Equal(new Point(150, 170), g.Nodes[0].Position);
            Bitmap b = Draw();
            // a is now drawn at (170,160), so 20 pixels below is red and (150,190) lies outside
            // it.
            Assert.Equal(Color.Red.ToArgb(), b.GetPixel(170, 180).ToArgb());
            Assert.Equal(Color.White.ToArgb(), b.GetPixel(150, 190).ToArgb());

            // a drag after the pan is drawn and ends where the node is
            _control.Mouse("down", 170, 150);
            Assert.Equal(Color.Red.ToArgb(), Draw().GetPixel(185, 145).ToArgb());
            _control.Mouse("up", 180, 165);
            // The release is (10,15) from the press, so a moves to (160,185) in graph coordinates
            // despite the pan.
            Assert.Equal(new Point(160, 185), g.Nodes[0].Position);
        }

        [Fact]
        public void RaisesEvents()
        {
            List<object> changes = new List<object>();
            List<Node> clicked = new List<Node>();
            _control.GraphContentChanged += (sender, element) => changes.Add(element);
            _control.NodeDoubleClicked += (sender, node) => clicked.Add(node);

            Graph g = TwoNodes(true);
            _control.Graph = g;
            Node b = g.Nodes[1];
            b.Label = "B";
            g.SaveToXml(_file);
            g.LoadFromXml(_file);
            // Setting the graph, relabelling b, saving and reloading must yield exactly three
            // events: b, the renamed node, between two with a null element.
            Assert.Equal(new object[] { null, b, null }, changes);

            _control.Mouse("double", 290, 110);
            _control.Mouse("double", 200, 200);
            // (290,110) is about 14 pixels from b's centre. (200,200) hits no node, so only b is
            // reported.
            Assert.Equal(new[] { g.Nodes[1] }, clicked);
        }

        [Fact]
        public void SaveToBMPWritesBoundingBox()
        {
            // Saving fails both with no graph and with an empty one.
            Assert.Throws<Exception>(() => _control.SaveToBMP(_file));
            _control.Graph = new Graph();
            Assert.Throws<Exception>(() => _control.SaveToBMP(_file));

            _control.Graph = TwoNodes(false);
            _control.Graph.Nodes[1].Position = new Point(300, 150);
            _control.SaveToBMP(_file);
            using (Bitmap b = new Bitmap(_file))
            {
                // The centres span 200 by 50 pixels, and the image adds 40 on every side to give
                // 280 by 130. That puts a's centre at (40,40), so (40,60) is inside a.
                Assert.Equal(new Size(280, 130), b.Size);
                Assert.Equal(Color.Red.ToArgb(), b.GetPixel(40, 60).ToArgb());
            }
        }

        [Fact]
        public void SaveToWMFWritesFile()
        {
            File.Delete(_file);
            Assert.Throws<Exception>(() => _control.SaveToWMF(_file));
            _control.Graph = new Graph();
            Assert.Throws<Exception>(() => _control.SaveToWMF(_file));
            // A failing save must leave no file behind.
            Assert.False(File.Exists(_file));

            _control.Graph = TwoNodes(false);
            _control.SaveToWMF(_file);
            Assert.True(File.Exists(_file));
        }
    }
}
