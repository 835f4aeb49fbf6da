// Stand-in for the A* path search over the wanted-map nodes (PathNode, AStar) that the game's scripts use but the repository lacks.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node of the wanted map: the node's GameObject and the nodes it links to. links and
/// nodeLinks are two link lists (the game fills both with the same nodes).
/// </summary>
public class PathNode
{
    public GameObject mGameObject;
    public List<PathNode> links = new List<PathNode>();
    public List<PathNode> nodeLinks = new List<PathNode>();

    public PathNode(GameObject _gameObject)
    {
        mGameObject = _gameObject;
    }

    /// <summary>A copy with its own link lists; the listed nodes themselves are shared.</summary>
    public PathNode Clone()
    {
        PathNode copy = new PathNode(mGameObject);
        copy.links = new List<PathNode>(links);
        copy.nodeLinks = new List<PathNode>(nodeLinks);
        return copy;
    }
}

public static class AStar
{
    /// <summary>
    /// The cheapest route from _start to _end, both included (start first). A step costs the
    /// distance between the two nodes' world positions; the estimate is the straight-line distance
    /// to the end. Nodes are told apart by their GameObject, so a clone and its original count as
    /// the same node. _useNodeLinks picks the nodeLinks lists instead of links. _searchName only
    /// labels the log line written when there is no route. Returns an empty list when a node is
    /// missing or the end cannot be reached.
    /// </summary>
    public static List<PathNode> CalculatePathSync(PathNode _start, PathNode _end, string _searchName, bool _useNodeLinks)
    {
        List<PathNode> path = new List<PathNode>();
        if (_start == null || _end == null) return path;

        GameObject goal = _end.mGameObject;
        Vector3 goalPos = goal.transform.position;
        Dictionary<GameObject, float> cost = new Dictionary<GameObject, float>();
        Dictionary<GameObject, PathNode> cameFrom = new Dictionary<GameObject, PathNode>();
        HashSet<GameObject> closed = new HashSet<GameObject>();
        List<PathNode> open = new List<PathNode>();
        cost[_start.mGameObject] = 0f;
        open.Add(_start);

        while (open.Count > 0)
        {
            int best = 0;
            for (int i = 1; i < open.Count; i++)
            {
                if (Score(open[i], cost, goalPos) < Score(open[best], cost, goalPos)) best = i;
            }
            PathNode node = open[best];
            open.RemoveAt(best);
            if (node.mGameObject == goal)
            {
                for (PathNode step = node; step != null; cameFrom.TryGetValue(step.mGameObject, out step)) path.Insert(0, step);
                return path;
            }
            closed.Add(node.mGameObject);

            List<PathNode> neighbours = _useNodeLinks ? node.nodeLinks : node.links;
            if (neighbours == null) continue;
            Vector3 nodePos = node.mGameObject.transform.position;
            foreach (PathNode next in neighbours)
            {
                if (next == null || closed.Contains(next.mGameObject)) continue;
                float nextCost = cost[node.mGameObject] + Vector3.Distance(nodePos, next.mGameObject.transform.position);
                float known;
                if (cost.TryGetValue(next.mGameObject, out known))
                {
                    if (nextCost >= known) continue;
                    open.RemoveAll(n => n.mGameObject == next.mGameObject);
                }
                cost[next.mGameObject] = nextCost;
                cameFrom[next.mGameObject] = node;
                open.Add(next);
            }
        }

        Debug.Log("AStar " + _searchName + ": no path from " + _start.mGameObject.name + " to " + goal.name);
        return path;
    }

    static float Score(PathNode node, Dictionary<GameObject, float> cost, Vector3 goalPos)
    {
        return cost[node.mGameObject] + Vector3.Distance(node.mGameObject.transform.position, goalPos);
    }
}
