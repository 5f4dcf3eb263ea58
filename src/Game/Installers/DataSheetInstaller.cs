/*
 * Loads the game's data sheets into lookup tables during installation. Each table is published
 * through a static Instance rather than bound in the container. For every sheet, an asset loader
 * is built from the sheet asset set in the inspector, a table is created around that loader,
 * loaded at once, and then assigned to Instance. Keyed sheets use EntryTable with a string or
 * EntityType key, and row-ordered sheets use EntryList. EntityDataTable.Load runs last, after all
 * ten tables have been assigned.
 */
using Assets.QuaneRio.DataSheets;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers
{
  internal class DataSheetInstaller : MonoInstaller
  {
    [Header("GSheet")]
    public ChallengeData challengeData;
    public LevelUpData levelUpData;
    public TowerUpgradeData towerUpgradeData;
    public WorldStageRewardData worldStageRewardData;
    public ResourceLevelData resourceLevelData;

    public ProjectileData projectileData;
    public SpellData spellData;
    public TroopData troopData;
    public StageHintData stageHintData;
    public MultiLanguageData multiLanguageData;

    /// <summary>
    /// Every table is filled inside InstallBindings, before the container resolves any of its
    /// objects.
    /// </summary>
    public override void InstallBindings()
    {
      InitializeTowerUpgradeList();
      InitializeResourceLevelList();
      InitializeLevelUpTable();
      InitializeWorldStageRewardTable();
      InitializeChallengeTable();
      InitializeStageHintTable();
      InitializeLocalizationTable();
      InitializeTroopTable();
      InitializeSpellTable();
      InitializeProjectileTable();

      // This call comes after every Instance above has been set. Keep it last if it needs to read
      // those tables.
      EntityDataTable.Load();
    }

    private void InitializeStageHintTable()
    {
      // Stage hints and localization entries are keyed by string.
      IAssetLoader<StageHintDataEntry> stageHintLoader
        = EntryTable<string, StageHintDataEntry>.CreateContainerAssetLoader(stageHintData);
      StageHintTable stageHintTable = new StageHintTable(stageHintLoader);
      stageHintTable.Load();

      // Instance is set only after Load returns. If Load throws, the previous Instance is left
      // unchanged.
      StageHintTable.Instance = stageHintTable;
    }

    private void InitializeLocalizationTable()
    {
      IAssetLoader<MultiLanguageDataEntry> localizationLoader
        = EntryTable<string, MultiLanguageDataEntry>.CreateContainerAssetLoader(multiLanguageData);
      LocalizationTable localizationTable = new LocalizationTable(localizationLoader);
      localizationTable.Load();

      LocalizationTable.Instance = localizationTable;
    }

    private void InitializeChallengeTable()
    {
      // Challenges are read as a list of rows rather than a keyed table.
      IAssetLoader<ChallengeDataEntry> challengeLoader
        = EntryList<ChallengeDataEntry>.CreateContainerAssetLoader(challengeData);


      ChallengeTable challengeTable = new ChallengeTable(challengeLoader);
      challengeTable.Load();

      ChallengeTable.Instance = challengeTable;
    }

    private void InitializeProjectileTable()
    {
      // Projectile, spell, troop and level-up entries are keyed by EntityType.
      IAssetLoader<ProjectileDataEntry> projectileLoader
        = EntryTable<EntityType, ProjectileDataEntry>.CreateContainerAssetLoader(projectileData);


      ProjectileTable projectileTable = new ProjectileTable(projectileLoader);
      projectileTable.Load();

      ProjectileTable.Instance = projectileTable;
    }

    private void InitializeSpellTable()
    {
      IAssetLoader<SpellDataEntry> spellLoader
        = EntryTable<EntityType, SpellDataEntry>.CreateContainerAssetLoader(spellData);


      SpellTable spellTable = new SpellTable(spellLoader);
      spellTable.Load();

      SpellTable.Instance = spellTable;
    }

    /// <summary>
    /// The troop sheet rows are TroopDataEntry values, and TroopTable looks them up by EntityType.
    /// </summary>
    private void InitializeTroopTable()
    {
      IAssetLoader<TroopDataEntry> troopLoader
        = EntryTable<EntityType, TroopDataEntry>.CreateContainerAssetLoader(troopData);


      TroopTable troopTable = new TroopTable(troopLoader);
      troopTable.Load();

      TroopTable.Instance = troopTable;
    }

    private void InitializeWorldStageRewardTable()
    {
      // World stage rewards, tower upgrades and resource levels all follow the list pattern.
      IAssetLoader<WorldStageRewardDataEntry> rewardLoader
        = EntryList<WorldStageRewardDataEntry>.CreateContainerAssetLoader(worldStageRewardData);


      WorldStageRewardTable rewardTable = new WorldStageRewardTable(rewardLoader);
      rewardTable.Load();

      WorldStageRewardTable.Instance = rewardTable;
    }

    /// <summary>
    /// Runs first in InstallBindings. The tables do not reference each other here, so only the
    /// final EntityDataTable.Load depends on the order.
    /// </summary>
    private void InitializeTowerUpgradeList()
    {
      IAssetLoader<TowerUpgradeDataEntry> towerLoader
        = EntryList<TowerUpgradeDataEntry>.CreateContainerAssetLoader(towerUpgradeData);


      TowerUpgradeList towerList = new TowerUpgradeList(towerLoader);
      towerList.Load();

      TowerUpgradeList.Instance = towerList;
    }

    private void InitializeResourceLevelList()
    {
      IAssetLoader<ResourceLevelDataEntry> resourceLoader
        = EntryList<ResourceLevelDataEntry>.CreateContainerAssetLoader(resourceLevelData);


      ResourceLevelList resourceList = new ResourceLevelList(resourceLoader);
      resourceList.Load();

      ResourceLevelList.Instance = resourceList;
    }

    private void InitializeLevelUpTable()
    {
      IAssetLoader<LevelUpDataEntry> levelUpLoader
        = EntryTable<EntityType, LevelUpDataEntry>.CreateContainerAssetLoader(levelUpData);


      LevelUpTable levelUpTable = new LevelUpTable(levelUpLoader);
      levelUpTable.Load();

      LevelUpTable.Instance = levelUpTable;
    }
  }
}
