using UnityEngine;
using Assets.Game.Entities;
namespace Assets.Game.Entities
{
    /// <summary>
    /// 풀 구현을 공통으로 쓸 수 있게 만들기 위해서 따로 분리.
    /// Zenject로 따로 인터페이스를 넣으면 에디터에서 볼 수가 없게됨.
    /// </summary>
    public class EntityPoolHolder
    {
        /// <summary>
        /// Can be set from the editor, unlike an interface injected through Zenject.
        /// </summary>
        public IEntityPool pool;
    }
}
