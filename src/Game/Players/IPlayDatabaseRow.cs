using Assets.Game.Stages;
using LitJson;
using UnityEngine;

namespace Assets.Game.Players
{
    // 플레이어 데이터베이스 마스터 디비의 각 session row
    // 캐싱용으로 쓰일수 있어 인터페이스화
    public interface IPlayDatabaseRow
    {
        string Name { get; set; }

        /// <summary>
        /// Validate returns the result as a bool and any message through err.
        /// </summary>
        bool Validate(out string err);
        StageKey StageKey { get; }
        void SetModel(object model);
    }
}
