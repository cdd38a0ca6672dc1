using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace GraphLibrary
{
	/// <summary>
	/// Diese Klasse repräsentiert ein (einfachen) Graphen als eine Menge von Knoten und Kanten. 
	/// </summary>
	public class Graph
	{
		// Menge der Knoten

		private NodeSet _theNodes;

		// Menge der Kanten

		private GlobalEdgeSet _theEdges;

		// ist der Graph gerichtet?

		internal bool _bDirected;

		// Falls man Graph aus XML-Datei, wird der Graph intern aktualisert, braucht aber keine Zeichen-Signale, da er ja noch nicht fertig geladen wurde

		private bool bLoadingXml;

		public NodeSet Nodes
		{
			get
			{
				return _theNodes;
			}
		}

		public GlobalEdgeSet Edges
		{
			get
			{
				return _theEdges;
			}
		}

		// Das anzeigende Control wird bei Änderungen informiert, so daß es sich neu zeichnen kann

		internal GraphControl _parentControl;
	
		// Zeichnet das Control neu und meldet die Änderung

		internal void UpdateControl(GraphElement source)
		{
			// While XML is loading, nothing repaints and no change events fire; one update is sent
			// after loading ends.
			if(_parentControl!=null && !bLoadingXml)
			{
				_parentControl.Invalidate();
				_parentControl.SendContentHasChangedEvent(source);
			}
		}

		/// <summary>
		/// Der Konstruktor erstellt einen leeren Graphen
		/// </summary>
		/// <param name="bDirected">1, wenn der Graph gerichtet ist</param>
		public Graph(bool bDirected)
		{
			_theEdges = new GlobalEdgeSet(this);
			_theNodes = new NodeSet(this,_theEdges);
			_bDirected = bDirected;
		}

		/// <summary>
		/// Der Konstruktor erstellt einen Graphen aus einer XML-Datei
		/// </summary>
		/// <param name="strXmlFile">Dateiname der XML-Datei</param>
		public Graph(string strXmlFile) : this(false)
		{
			// Directed is first set to false and then replaced by the value read from the file.
			LoadFromXml(strXmlFile);
		}

		/// <summary>
		/// Der Konstruktor erstellt einen Graphen aus XML-Datenstrom
		/// </summary>
		/// <param name="abXml">das Array, das den XML-Code beinhaltet</param>
		public Graph(byte[] abXml) : this(false)
		{
			string strXml = Encoding.UTF8.GetString(abXml);
		
			XmlDocument doc = new XmlDocument();
			// Turning off the resolver stops DTDs and external entities from being fetched while
			// the XML is parsed.
			doc.XmlResolver = null;
			doc.LoadXml(strXml);
			LoadFromXml(doc);
		}

		/// <summary>
		/// Der Konstruktor erstellt einen ungerichteten Graphen
		/// </summary>
		public Graph() : this(false)
		{
		}

		/// <summary>
		/// Dieser Wert gibt an, ob der Graph gerichtet ist.
		/// </summary>
		public bool Directed
		{
			get
			{
				return _bDirected;
			}
		}
	
		// ************************************************
		// XML Laden
		// ************************************************

		// Wird benutzt, um den Graph aus einer XML-Datei zu laden

		private void LoadFromXml(XmlDocument doc)
		{
			// Erstelle Graph

			bLoadingXml = true; // Lade Graph (erzeuge nicht mit jedem Node-Adden etc. ein Neuzeichnungssignal)

			try
			{
				// Fresh sets replace the current contents, so loading does not merge with nodes
				// and edges already present; the comparisons set on the graph stay.
				GlobalEdgeSet.CompareEdgesDelegate edgeComparer = _theEdges._edgeComparer;
				NodeSet.CompareNodesDelegate nodeComparer = _theNodes._nodeComparer;
				_theEdges = new GlobalEdgeSet(this);
				_theNodes = new NodeSet(this,_theEdges);
				_theEdges._edgeComparer = edgeComparer;
				_theNodes._nodeComparer = nodeComparer;
				
				XmlNode node = doc.DocumentElement;

				// Bestimme, ob der Graph griechtet ist

				_bDirected = false;
				// Directed is true only when the attribute says "true", in any case; if it is
				// missing or has another value, the graph is undirected.
				if(node.Attributes["directed"]!=null)
					if(node.Attributes["directed"].Value.ToLower()=="true")
						_bDirected = true;

				// Liste nodeIDs und nodeReferences

				Hashtable nodeMap = new Hashtable();

				foreach(XmlNode n in node.ChildNodes)
				{
					if(n.NodeType==XmlNodeType.Element)
					{
						if(n.Name=="nodes")
						{
							// Knoten

							foreach(XmlNode m in n.ChildNodes)
							{
								// Neuen Knoten anlegen

								string strId = m.Attributes["id"].Value;
								// The attributes id, position_x, position_y and color are
								// required; if one is missing, reading Value throws a
								// NullReferenceException.
								string strX = m.Attributes["position_x"].Value;
								string strY = m.Attributes["position_y"].Value;
								string strLabel = "";
								if(m.Attributes["label"]!=null) strLabel = m.Attributes["label"].Value;
								string strColor = m.Attributes["color"].Value;
							
								// The colour is a signed ARGB integer, the same form ToArgb writes
								// when saving.
								Node newNode = _theNodes.Add(Color.FromArgb(int.Parse(strColor)),
									new Point(int.Parse(strX),int.Parse(strY)),strLabel);

								newNode.Value = null;

								if(m.Attributes["weight"]!=null)
									newNode.Weight = float.Parse(m.Attributes["weight"].Value);

								// Maps the id in the file to the new node; a repeated id replaces
								// the earlier entry, so later edges link to the last node with
								// that id.
								nodeMap[strId] = newNode;
							}
						}
						else if(n.Name=="edges")
						{
							// Kanten

							foreach(XmlNode m in n.ChildNodes)
							{
								// Neue Kante anlegen

								string strColor = m.Attributes["color"].Value;
								string strSource = m.Attributes["source"].Value;
								string strTarget = m.Attributes["target"].Value;

								// An id with no matching node gives null here, and null is passed
								// to AddInt.
								Node source = (Node)nodeMap[strSource];
								Node target = (Node)nodeMap[strTarget];

								Edge newEdge = _theEdges.AddInt(source,target);
								newEdge.Color = Color.FromArgb(int.Parse(strColor));

								newEdge.Value = null;
							
								if(m.Attributes["label"]!=null)
								{
									string strLabel = m.Attributes["label"].Value;
									newEdge.Label = strLabel;
								}

								if(m.Attributes["weight"]!=null)
									newEdge.Weight = float.Parse(m.Attributes["weight"].Value);
							}
						}
					}
				}

				// Ein- und ausgehende Kanten aller Knoten zählen

				int nodes = 0, edges = 0;

				foreach(Node n in Nodes)
				{
					nodes += n.InEdges.Count;
					edges += n.OutEdges.Count;
				}
			}
			catch(Exception e)
			{
				// The flag is reset before the exception is rethrown, so a later change can still
				// repaint the control.
				bLoadingXml = false;
				throw e;
			}

			// Sende ein Zeichensignal
			
			bLoadingXml = false;
			// A single repaint and change event for the whole load, with null as the source.
			UpdateControl(null);
		}

		/// <summary>
		/// Diese Methode erstellt einen Graphen aus einer XML-Datei.
		/// </summary>
		/// <param name="strXmlFile">Dateiname der XML-Datei</param>
		public void LoadFromXml(string strXmlFile)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(strXmlFile);

			LoadFromXml(doc);
		}

		// ************************************************
		// XML Speichern
		// ************************************************

		// Wird zum Generieren der XML-Bytes benutzt

		private static void AddAttribute(XmlNode n,string name,string value)
		{
			XmlAttribute a = n.OwnerDocument.CreateAttribute(name);
			a.Value = value;
			n.Attributes.Append(a);
		}

		/// <summary>
		/// Diese Methode gibt den Graphen als XML-Array zurück.
		/// </summary>
		public byte[] GetXmlBytes()
		{
			XmlDocument doc = GetXmlDoc();

			// Adde Daten den String-Puffer hinzu und gebe Array des Puffers aus (UTF-8!)

			StringWriter writer = new StringWriter();
			XmlTextWriter textWriter = new XmlTextWriter(writer);
			doc.WriteTo(textWriter);
			textWriter.Flush();
		
			// The text comes from a StringWriter, so any encoding written in the declaration is
			// UTF-16, even though the bytes returned below are UTF-8.
			string strXml = writer.GetStringBuilder().ToString();

			return Encoding.UTF8.GetBytes(strXml);
		}

		// Intern benutzt wird, um XML-Baum zu generieren

		private XmlDocument GetXmlDoc()
		{
			XmlDocument myDocument = new XmlDocument();
			XmlNode root = myDocument.CreateElement("graph");
			AddAttribute(root,"directed",_bDirected.ToString());

			myDocument.AppendChild(root);

			// Adde Knoten

			XmlNode nodeNode = myDocument.CreateElement("nodes");

			// Speichere IDs von Nodes, damit man sie auch lesen kann

			Hashtable nodeMap = new Hashtable(_theNodes.Count);

			// IDs der Knoten bestimmen

			int id = 1;

			foreach(Node n in _theNodes)
			{
				XmlNode newNode = myDocument.CreateElement("node");

				// Ids are numbered from 1 in set order and are only valid inside this one
				// document; they are not stored on the nodes.
				string strId = id.ToString();
				id++;
				nodeMap[n] = strId;

				AddAttribute(newNode,"id",strId);
				AddAttribute(newNode,"position_x",n.Position.X.ToString());
				AddAttribute(newNode,"position_y",n.Position.Y.ToString());
				AddAttribute(newNode,"color",n.Color.ToArgb().ToString());
				AddAttribute(newNode,"label",n.Label);
				// Weight is written with the current culture, while loading uses float.Parse in
				// the current culture, so a file is only read back reliably under the same
				// culture.
				AddAttribute(newNode,"weight",n.Weight.ToString());
			
				nodeNode.AppendChild(newNode);
			}

			root.AppendChild(nodeNode);

			// Adde Kanten

			XmlNode edgeNode = myDocument.CreateElement("edges");
		
			foreach(Edge e in Edges)
			{
				XmlNode newNode = myDocument.CreateElement("edge");

				// Looks up the ids given above; every edge end has to be a node in _theNodes.
				string strNodeId = (string)nodeMap[e.Source];
				AddAttribute(newNode,"source",strNodeId);
				strNodeId = (string)nodeMap[e.Target];
				AddAttribute(newNode,"target",strNodeId);

				AddAttribute(newNode,"color",e.Color.ToArgb().ToString());
				AddAttribute(newNode,"label",e.Label);
				AddAttribute(newNode,"weight",e.Weight.ToString());
			
				edgeNode.AppendChild(newNode);
			}

			root.AppendChild(edgeNode);

			return myDocument;
		}

		/// <summary>
		/// Diese Methode speichert den aktuellen Graphen in eine XML-Datei.
		/// </summary>
		/// <param name="strXmlFile">Dateiname der XML-Datei</param>
		public void SaveToXml(string strXmlFile)
		{
			XmlDocument doc = GetXmlDoc();
			doc.Save(strXmlFile);
		}
	}
}
