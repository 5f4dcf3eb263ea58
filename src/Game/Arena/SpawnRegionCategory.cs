namespace Assets.Game.Arena
{
    /// <summary>
    /// What a SpawnRegion marks: an area where troops, spells or relocated troops may be placed,
    /// or a fixed troop spawn point used by a tutorial.
    /// </summary>
    public enum SpawnRegionCategory
    {
        TroopArea,
        SpellArea,
        RelocateArea,
        TroopPoint_Tutorial_Bootcamp,
        TroopPoint_Tutorial_Pick,
    }
}
