/*
 * A per-node edge list whose indexer finds the edge linking this node to another. An out list
 * matches on Target and an in list on Source; a linear scan returns the first match, or null if
 * there is none.
 */
namespace GraphLibrary
{
    public class NodeEdgeSet : EdgeSet
    {
        private bool _bOutList;
        internal NodeEdgeSet(Graph g, bool bOutList) : base(g) { _bOutList = bOutList; }

        public Edge this[Node t]
        {
            get
            {
                for (int i = 0; i < _edges.Count; i++)
                {
                    if (_bOutList && _edges[i].Target == t)
                        return _edges[i];
                    if (_bOutList == false && _edges[i].Source == t)
                        return _edges[i];
                }
                return null;
            }
        }
    }
}
