using System;
using System.Drawing;
using System.Windows.Forms;
using GraphLibrary;

namespace GraphExample
{
    /// <summary>
    /// Shows the graph of the XML file given on the command line, its minimum spanning tree in red.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Graph g = new Graph(args[0]);
            foreach (Edge e in GraphAlgorithms.GraphAlgorithms.KruskalAlgorithm(g))
                e.Color = Color.Red;

            GraphControl control = new GraphControl();
            control.Dock = DockStyle.Fill;
            control.Graph = g;

            Form form = new Form();
            form.Text = args[0];
            form.ClientSize = new Size(500, 400);
            form.Controls.Add(control);
            Application.Run(form);
        }
    }
}
