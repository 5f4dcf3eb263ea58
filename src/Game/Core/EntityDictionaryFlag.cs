/*
 * Bits selecting which EntityType blocks an EntityDictionary allocates; each member is one
 * distinct bit, so they combine with |.
 */
using System;

namespace Assets.Game.Core
{
    // AllFlags의 계산을 위해 비트단위 시프트
    [Flags]
    public enum EntityDictionaryFlag : int
    {
        PlayerTroops = 1 << 1,
        OpponentMinions = 1 << 2,
        OpponentBosses = 1 << 3,
        OpponentBossReals = 1 << 4,

        PlayerTowers = 1 << 5,
        OpponentTowers = 1 << 6,

        Spells = 1 << 8,
        Projectiles = 1 << 9,

        Nones = 1 << 10,
    }
}
