/*
 * Holds one StageModel for editing and reads or writes it as XML through the shared
 * StageDatabase.Instance. An inspector action computes that stage's difficulty and logs it as a
 * CSV row. StageDatabase adds an existence check and a lookup of world 1, stage 1 as the default
 * stage.
 */
using Vexe.Runtime.Types;
using Assets.QuaneRio.DataSheets;
using Assets.QuaneRio.Utils;
using Assets.Game.DataSheets;
using Assets.Game.Core;
using Assets.QuaneRio.Csv;
using UnityEngine;



namespace Assets.Game.Stages
{
    public class StageContainer : BaseContainer,
        Assets.QuaneRio.Storages.IResourceScriptableObjectConnectable<StageModel>
    {
        [SerializeField]
        private StageModel model;

        public StageModel GetModel()
        {
            return model;
        }

        public void SetModel(StageModel m)
        {
            model = m;
        }
        // ------------------------------------------


        protected override void LoadDumpDataCommon()
        {
            // Passed through a local because this cannot be passed by ref. A reassignment made by
            // Load does not replace this object.
            var _this = this;
            StageDatabase.Instance.Load(XmlFilePath, ref _this);
        }

        protected override void SaveDumpDataCommon()
        {
            var _this = this;
            StageDatabase.Instance.Save(XmlFilePath, _this);
        }

        /// <summary>
        /// Exposed in the inspector through Show. It loads troop data from a fixed asset path, then
        /// builds and logs the difficulty row for this container's model.
        /// </summary>
        [Show]
        private void DumpDifficulty()
        {
            var path = "Assets/GameAssets/GSheet/TroopData.asset";
            var data = AssetFinder.FindComponent<TroopData>(path);
            if(data == null )
            {
                // If the asset is missing, the method logs the path and stops before any table is
                // replaced.
                Debug.LogFormat("Cannot find troop data, {0}", path);
                return;
            }

            // The troop table is loaded and published before StageDifficulty is built, because the
            // power calculations read troops through EntityDataTable.Instance.
            var loader = EntryTable<EntityType, TroopDataEntry>.CreateContainerAssetLoader(data);
            var table = new TroopTable(loader);
            table.Load();
            TroopTable.Instance = table;
            EntityDataTable.LoadTroop();

            var model = GetModel();
            var tc = new StageDifficulty(model);
            // The row is only written to the console, not saved.
            CsvRowBuilder csv = StageDifficulty.CreateRow(tc);
            Debug.Log(csv.ToString());
        }
    }

	/// <summary>
	/// StageModel + StageContainer + StageDatabase
	/// 3개가 종속적인 관계라서 전략을 쓸 수 없다.
	/// </summary>
    public class StageDatabase : BaseStageDatabase<StageModel, StageContainer>
    {
        /// <summary>
        /// Created in the static constructor and shared by every StageContainer.
        /// </summary>
        public static readonly StageDatabase Instance;

        static StageDatabase()
        {
            Instance = new StageDatabase();
        }
        // --------------------

        public StageDatabase()
        { }



        /// <summary>
        /// Only checks whether the resource path for the name exists; it does not load the model.
        /// </summary>
        public bool Exists(string name)
        {
            var path = CreateResourcePath(name);
            return connector.Exists(path);
        }

        /// <summary>
        /// Looks up the stage built from world 1, stage 1 by its StageName. The return value of
        /// Find is not checked, so the result is whatever Find leaves in ret.
        /// </summary>
        public StageModel GetDefault()
        {
            var path = StageKey.FromWorldStageNum(1, 1).StageName;
            StageModel ret;
            Find(path, out ret);
            return ret;
        }
    }
}
