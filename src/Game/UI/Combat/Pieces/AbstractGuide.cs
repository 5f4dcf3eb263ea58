/*
 * Base for deploy guides. It finds the EntityTypeHolder on the same transform the first time it is
 * needed and keeps it for later calls.
 */
using Assets.QuaneRio.Extensions;
using Assets.Game.Core;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Combat.Pieces
{
    internal abstract class AbstractGuide : BaseBehaviour
    {
        EntityTypeHolder _holder;

        protected EntityType GetEntityType()
        {
            if (_holder == null)
            {
                // MustGetComponent is used, so a missing holder is treated as a setup error and
                // not returned as null.
                _holder = transform.MustGetComponent<EntityTypeHolder>();
            }
            return _holder.Type;
        }
    }
}
