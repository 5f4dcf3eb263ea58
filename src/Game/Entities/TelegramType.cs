using UnityEngine;

namespace Assets.Game.Entities
{
    public enum TelegramType
    {
        /// <summary>
        /// None is 0, the value a default-initialized TelegramType field holds.
        /// </summary>
        None,
        Damage,
        Die,
        CombatFinish,
        ResetFireCooltime,
        Destroy,
        Attach,
        Detach,
        HitMeteor,// 메테오에 충돌
        Fire,
        FireEnd,
        TroopPick,//픽스킬의 줍기 성공시 픽엔티티에게 부여할 텔레그램
        TroopRelocateSuccess,
        TroopRelocateFail,
        Knockback,
    }

}
