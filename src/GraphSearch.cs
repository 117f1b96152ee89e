using System.Collections.Generic;
using AStar;

namespace GraphSearch
{
    /// <summary>
    /// A clue position in the graph; every clue links to every other, at its distance in metres.
    /// </summary>
    public class Node : INode
    {
        /// <summary>
        /// How near (m) a node has to be to the goal to count as reaching it.
        /// </summary>
        public static double GoalCriteria;
        public double Lat, Lng;
        public bool Active;
        public string Type, NodeKey;
        internal Graph graph;

        public Node(double lat, double lng, bool active, string type, string nodeKey)
        {
            Lat = lat;
            Lng = lng;
            Active = active;
            Type = type;
            NodeKey = nodeKey;
        }

        public INode Parent { get; set; }

        public IEnumerable<INode> Children
        {
            get
            {
                if (graph == null)
                {
                    yield break;
                }
                foreach (Node node in graph.nodes)
                {
                    if (node != this)
                    {
                        yield return node;
                    }
                }
            }
        }

        public double CostTo(INode other)
        {
            Node node = (Node)other;
            return Utility.distFrom(Lat, Lng, node.Lat, node.Lng);
        }

        public double EstimateTo(INode goal)
        {
            return CostTo(goal);
        }

        public bool IsGoal(INode goal)
        {
            return CostTo(goal) <= GoalCriteria;
        }
    }

    public class Graph
    {
        internal readonly List<Node> nodes = new List<Node>();

        public Node Start
        {
            get { return nodes.Count > 0 ? nodes[0] : null; }
        }

        public int count
        {
            get { return nodes.Count; }
        }

        public void append(Node node)
        {
            node.graph = this;
            nodes.Add(node);
        }

        public Node find(double lat, double lng)
        {
            return nodes.Find(x => x.Lat == lat && x.Lng == lng);
        }

        // Clears what the last search left on the nodes.
        public void refresh()
        {
            foreach (Node node in nodes)
            {
                node.Parent = null;
            }
        }
    }
}
