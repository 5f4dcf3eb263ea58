/*
 * Holds a free-text note on a GameObject, edited as a paragraph in the inspector.
 */
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.QuaneRio.Utils
{
    class DevelopmentNote : BaseBehaviour
    {
        [Paragraph]
        public string note;
    }
}
