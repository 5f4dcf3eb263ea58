/*
 * Flags naming stat fields. Each field is a distinct power of two so several can be combined; for
 * example, Health | Damage equals 3.
 */
using System;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    [Flags]
    enum FieldType
    {
        Health = 1,
        Damage = 2,
        HitSpeed = 4,
        AttackType = 8,
        Cost = 16,
        Delay = 32,
        AreaRange = 64,
        Passive = 128,
        Food = 256,
        Rage = 512,
        Duration = 1024,
        Heal = 2048,

    }
}
