using System;
using System.Collections;
using System.Collections.Generic;

namespace GraphLibrary
{
	/// <summary>
	/// Superklasse für alle Mengen von Kanten (NodeEdgeSet und GlobalEdgeSet)
	/// </summary>
	public abstract class EdgeSet : IEnumerable
	{
		// References edges

		internal List<Edge> _edges;

		// The graph

		internal Graph _theGraph;

		// Enumeration

		internal bool isEnumerating;

		// Constructor

		internal EdgeSet(Graph g)
		{
			_theGraph = g;
			_edges = new List<Edge>();
		}

		/// <summary>
		/// Diese Methode gibt einen Enumerationsobjekt zurück, der zur foreach-Schleife dienen kann.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			// Each enumeration sets the flag again; the set's changes clear it, so any enumerator
			// already open fails with InvalidOperationException.
			isEnumerating = true;
			return new EdgeEnumerator(this);
		}

		/// <summary>
		/// Diese Eigenschaft gibt die i-te Kante in der Liste zurück. Falls man einen nicht gültigen Index angibt, wird null zurückgegeben.
		/// </summary>
		public Edge this[int i]
		{
			get
			{
				// An index out of range returns null instead of throwing, and an empty set returns
				// null for every index.
				if(i<0 || i>=_edges.Count) return null;

				return _edges[i];
			}
		}

		/// <summary>
		/// Diese Eigenschaft gibt die Anzahl der Kanten in der Liste zurück.
		/// </summary>
		public int Count
		{
			get
			{
				return _edges.Count;
			}
		}

		/// <summary>
		/// Diese Methode gibt die Kanten als Array zurück.
		/// </summary>
		public Edge[] ToArray()
		{
			Edge[] result = new Edge[_edges.Count];
			_edges.CopyTo(result);

			return result;
		}

		/// <summary>
		/// Implementiert Enumeratorobjekt
		/// </summary>
		class EdgeEnumerator : IEnumerator
		{
			// referenziert auf die KantenSet mit der Liste

			private EdgeSet _p;
			
			// Aktuelle Position in Liste

			int pos = -1;

			public EdgeEnumerator(EdgeSet p) 
			{
				_p = p;
			}

			// Wirft eine Ausnahme, wenn die Menge während der Enumeration verändert wurde

			void CheckValid()
			{
				if(!_p.isEnumerating)
					throw new InvalidOperationException("Fehler: Die EdgeSet wurde während der foreach-Schleife verändert!");
			}

			/// <summary>
			/// Gibt das momentane Element zurück.
			/// </summary>
			public object Current
			{
				get
				{
					CheckValid();

					return _p._edges[pos];
				}
			}

			/// <summary>
			/// Bewegt einen Schritt vorwärts. Gibt false zurück, wenn kein Element mehr auf der Liste ist.
			/// </summary>
			public bool MoveNext()
			{
				CheckValid();

				// Goes up to Count-1; pos stays at -1 for an empty set, so MoveNext returns false
				// at once.
				if(pos<_p._edges.Count-1)
				{
					pos++;
					return true;
				}

				return false;
			}

			/// <summary>
			/// Bringt den Anfangszeiger an die erste Stelle der Liste.
			/// </summary>
			public void Reset()
			{
				CheckValid();
				pos = -1;
			}
		}
	}
}
