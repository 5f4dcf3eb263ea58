/*
 * Names three distance heuristics and the delegate that turns integer x and y offsets into a
 * Fixed32 estimate.
 */
using Assets.QuaneRio.FixedPoint;
using UnityEngine;

namespace EpPathFinding.cs
{
    public enum HeuristicMode
    {
        MANHATTAN,
        EUCLIDEAN,
        CHEBYSHEV
    };

    public delegate Fixed32 HeuristicDelegate(int iDx, int iDy);
}
