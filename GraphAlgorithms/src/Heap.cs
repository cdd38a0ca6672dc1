/*
 * Min-heaps over arrays that hand back the smallest Edge or Node next. Heap<T> keeps items in
 * _data, puts the children of index p at 2p+1 and 2p+2, and sifts down with Heapify, while
 * subclasses supply the ordering through CompareItems. EdgeHeap adds sift-up insertion and can
 * start empty with a fixed capacity. NodeHeap keeps a map from each node to its array index,
 * updated on every exchange, so a node whose key dropped can be found and sifted up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GraphLibrary;

namespace GraphAlgorithms
{
    abstract class Heap<T>
    {
        protected T[] _data;
        /// <summary>
        /// Number of live items; slots at or past this index in _data are ignored.
        /// </summary>
        protected int count;
        protected Heap(int n)
        {
            count = n;
            _data = new T[n];
        }
        public Heap(T[] data)
            : this(data.Length)
        {
            Array.Copy(data, _data, data.Length);
            InitHeap();
        }
        protected virtual void InitHeap()
        {
            // Starts at the last parent, count/2-1 (index 2 when count is 7), so each subtree is
            // already a heap before its parent is sifted down.
            for (int i = count / 2 - 1; i >= 0; i--)
            {
                Heapify(i);
            }
        }
        public virtual T RemoveMin()
        {
            if (count == 0)
            {
                throw new Exception("Error: RemoveMax on empty heap");
            }
            // The last item moves into the root and is sifted down, while the old root is
            // returned.
            count--;
            T ret = _data[0];
            _data[0] = _data[count];
            Heapify(0);
            return ret;
        }
        protected int Child(int p, int i)
        {
            return 2 * p + i + 1;
        }
        protected int Parent(int n)
        {
            // For n = 0 this yields 0, since integer division truncates toward zero.
            return (n - 1) / 2;
        }
        public T Minimum
        {
            get
            {
                if (count == 0)
                {
                    throw new Exception("Error: Maximum on empty heap");
                }
                return _data[0];
            }
        }
        public int Count
        {
            get
            {
                return count;
            }
        }

        protected abstract int CompareItems(T a, T b);


        protected void Heapify(int n)
        {
            int iSmallest = n;
            for (int i = 0; i < 2; i++)
            {
                int child = Child(n, i);
                // With <= a child wins ties, so an equal child is still swapped upward.
                if (child < count && CompareItems(_data[child], _data[iSmallest]) <= 0)
                {
                    iSmallest = child;
                }
            }
            if (iSmallest != n)
            {
                Exchange(iSmallest, n);
                // Recursion follows the moved item until it is a leaf or no child is smaller.
                Heapify(iSmallest);
            }
        }
        protected virtual void Exchange(int a, int b)
        {
            T tmp = _data[a];
            _data[a] = _data[b];
            _data[b] = tmp;
        }
    }


    class EdgeHeap : Heap<Edge>
    {
        public EdgeHeap(int nSize) : base(nSize)
        {
            // Only capacity is reserved; the heap starts empty and fills through Insert.
            base.count = 0;
        }
        public EdgeHeap(GraphLibrary.EdgeSet es)
            : base(es.ToArray())
        {
        }
        public void Insert(GraphLibrary.Edge e)
        {
            // Writes at index count, so the capacity given to the constructor bounds how many
            // edges fit.
            _data[count] = e;
            count++;   
            for (int i = count - 1, j; i > 0; i = j)
            {
                j = Parent(i);
                if (CompareItems(_data[j], _data[i]) > 0)
                {
                    Exchange(i, j);
                }
                else
                {
                    break;
                }
            }
        }
        protected override int CompareItems(Edge a, Edge b)
        {
            return a.CompareTo(b);
        }
    }


    class NodeHeap : Heap<Node>
    {
        Dictionary<Node, int> _mapNodeToIdx;
        public NodeHeap(Node[] data)
            : base(data)
        {
        }
        protected override void InitHeap()
        {
            // Replaces the sift-down build: nodes are only indexed, and a node with Weight 0 is
            // moved to the root.
            _mapNodeToIdx = new Dictionary<Node, int>(_data.Length);
            for (int i = 0; i < _data.Length; i++)
            {
                _mapNodeToIdx.Add(_data[i], i);
                if (_data[i].Weight == 0 && i != 0)
                {
                    Exchange(i, 0); //ensure starting node is at top of heap!
                }
            }
        }
        /// <summary>
        /// Sifts the node up from its mapped index, for use after its key has decreased.
        /// </summary>
        public void Heapify(Node n)
        {
            int i = _mapNodeToIdx[n];
            int j = Parent(i);  //Parent of root is root, so we will stop
            while (i > 0 && _data[j].CompareTo(_data[i]) > 0)
            {
                Exchange(j, i);
                i = j;
                j = Parent(i);
            }
        }
        protected override int CompareItems(Node a, Node b)
        {
            return a.CompareTo(b);
        }
        protected override void Exchange(int a, int b)
        {
            base.Exchange(a, b);
            // Both moved items get their new indices so later lookups stay correct.
            _mapNodeToIdx[_data[a]] = a;
            _mapNodeToIdx[_data[b]] = b;
        }
        public override Node RemoveMin()
        {
            Node n = base.RemoveMin();
            // Base RemoveMin writes the last item into slot 0 without Exchange, so its index is
            // recorded here.
            _mapNodeToIdx[_data[0]] = 0;
            return n;
        }
    }
}
