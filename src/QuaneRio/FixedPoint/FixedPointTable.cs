/*
 * Declares one part of a partial class, supplying an empty public constructor.
 */
using System;

using FixedPointInternal = System.Int32;

namespace Assets.QuaneRio.FixedPoint {
    public partial class FixedPointTable {
        /// <summary>
        /// Runs no setup of its own when an instance is created.
        /// </summary>
        public FixedPointTable() {
            
        }
    }
}
