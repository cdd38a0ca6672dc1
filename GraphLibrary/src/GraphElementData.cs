/*
 * Stores the color, attached object, label and weight of one node or edge; GraphElement forwards
 * its public properties here and triggers the redraw itself, so these setters only assign values.
 */
using System.Drawing;

namespace GraphLibrary
{
	/// <summary>
	/// Diese Klasse stellt ein Gelement eines Graphen (Knoten oder Kante) dar.
	/// </summary>
	internal class GraphElementData
	{
		internal Color _color;
		internal object _data;
		internal string _label;
		internal float _weight;

		/// <summary>
		/// Arguments come in the order color, data, weight, label.
		/// </summary>
		internal GraphElementData(Color c,object d,float w,string l)
		{
			_color = c;
			_data = d;
			_label = l;
			_weight = w;
		}

		internal float Weight
		{
			get{return _weight;}
			set{_weight = value;}
		}

		internal object Value
		{
			get{return _data;}
			set{_data = value;}
		}

		internal Color Color
		{
			get{return _color;}
			set{_color = value;}
		}

		internal string Label
		{
			get{return _label;}
			set{_label = value;}
		}
	}
}
