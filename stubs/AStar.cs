// Small working replacement for the AStar library (namespace AStar): A* over INode graphs.
using System.Collections.Generic;

namespace AStar
{
    public interface INode
    {
        IEnumerable<INode> Children { get; }
        double CostTo(INode other);
        double EstimateTo(INode goal);
        bool IsGoal(INode goal);
        INode Parent { get; set; }
    }

    public enum State
    {
        GoalFound,
        GoalNotFound
    }

    public class AStar
    {
        private readonly INode start;
        private readonly INode goal;
        private INode found;
        private INode closest;

        public AStar(INode start, INode goal)
        {
            this.start = start;
            this.goal = goal;
        }

        public State Run()
        {
            // Open and closed sets keyed by reference; g is the summed CostTo from start.
            var g = new Dictionary<INode, double>(ReferenceEqualityComparer.Instance);
            var open = new List<INode>();
            var closed = new HashSet<INode>(ReferenceEqualityComparer.Instance);
            found = null;
            closest = start;
            start.Parent = null;
            g[start] = 0;
            open.Add(start);

            while (open.Count > 0)
            {
                // Take the open node with the least f = g + estimate (first one on ties).
                INode current = open[0];
                double best = g[current] + current.EstimateTo(goal);
                foreach (INode n in open)
                {
                    double f = g[n] + n.EstimateTo(goal);
                    if (f < best)
                    {
                        best = f;
                        current = n;
                    }
                }
                open.Remove(current);
                closed.Add(current);

                if (current.EstimateTo(goal) < closest.EstimateTo(goal))
                {
                    closest = current;
                }
                if (current.IsGoal(goal))
                {
                    found = current;
                    return State.GoalFound;
                }

                foreach (INode child in current.Children)
                {
                    if (closed.Contains(child))
                    {
                        continue;
                    }
                    double cost = g[current] + current.CostTo(child);
                    double known;
                    if (!g.TryGetValue(child, out known))
                    {
                        open.Add(child);
                    }
                    else if (cost >= known)
                    {
                        continue;
                    }
                    g[child] = cost;
                    child.Parent = current;
                }
            }
            return State.GoalNotFound;
        }

        // start..found node, or start..the explored node nearest the goal when none was found.
        public IEnumerable<INode> GetPath()
        {
            var path = new List<INode>();
            for (INode n = found ?? closest; n != null; n = n.Parent)
            {
                path.Insert(0, n);
                if (ReferenceEquals(n, start))
                {
                    break;
                }
            }
            return path;
        }
    }
}
