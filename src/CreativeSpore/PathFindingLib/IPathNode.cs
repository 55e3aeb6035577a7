/*
 * Base class for nodes in the path-finding graph. Subclasses override passability, neighbor
 * lookup, moving cost and heuristic, and these defaults describe an impassable node with no
 * neighbors.
 */
using UnityEngine;

namespace CreativeSpore.PathFindingLib
{
	public class IPathNode
	{
		// internally set by  algorithm
		internal IPathNode ParentNode;
		internal float Cost;
		internal float Score;
		internal int openTicks;
		internal int closeTicks;
		
		public virtual bool IsPassable()
		{
			return false;
		}

		public virtual int GetNeighborCount()
		{
			return 0;
		}

		public virtual IPathNode GetNeighbor(int idx)
		{
			return null;
		}

		public virtual float GetNeigborMovingCost( int neigborIdx )
		{
			return 1;
		}

		public virtual float GetHeuristic()
		{
			return 0;
		}
	}
}
