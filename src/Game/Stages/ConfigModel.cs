/*
 * Per-stage settings for auto start, music, background and stage type. They are serialized to XML
 * under a config root and can be converted to and from a CSV row. The background also selects
 * which opponent tower type the stage uses.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.Csv;
using Assets.Game.Core;
using Assets.Game.Sounds;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Game.Stages
{
    [Serializable]
    [XmlRoot("config")]
    public class ConfigModel
    {
        public AutoStartType autoStart = AutoStartType.Manual;
        public MusicType music = MusicType.Combat;
        public BackgroundType background;
        public StageType stage;

        private static readonly Dictionary<BackgroundType, EntityType> towerTypeTable = new Dictionary<BackgroundType, EntityType>
        {
            { BackgroundType.Basic, EntityType.TowerOpponent01 },
            { BackgroundType.Castle, EntityType.TowerOpponent02 },
            { BackgroundType.Volcano, EntityType.TowerOpponent03 },
        };

        public EntityType GetEnemyTowerType()
        {
            EntityType type;
            if (towerTypeTable.TryGetValue(background, out type))
            {
                return type;
            }

            // For a background missing from the table, the assert fires and the first opponent
            // tower type is returned.
            Debug.Assert(false, "{0} is not in tower type table!", background);
            return EntityType.TowerOpponent01;
        }

        /// <summary>
        /// Column order is name, auto start, music, background, stage. LoadCsv reads the same
        /// order, so the two must change together.
        /// </summary>
        public string CreateCsvLine(string name)
        {
            var q = new CsvRowBuilder();

            q.Append(name);
            q.Append(autoStart.ToString());
            q.Append(music.ToString());
            q.Append(background.ToString());
            q.Append(stage.ToString());

            return q.ToString();
        }

        public void LoadCsv(string[] tokens)
        {
            int i = 0;
            // The name column is read only to move the index forward and is not stored. tokens
            // needs at least five entries.
            string name = tokens[i++];
            autoStart = EnumExtensions<AutoStartType>.ConvertEnum(tokens[i++]);
            music = EnumExtensions<MusicType>.ConvertEnum(tokens[i++]);
            background = EnumExtensions<BackgroundType>.ConvertEnum(tokens[i++]);
            stage = EnumExtensions<StageType>.ConvertEnum(tokens[i++]);
        }
    }

    /// <summary>
    /// Empty enum helper types.
    /// </summary>
    class AutoStartTypeExtensions : EnumExtensions<AutoStartType> { }

    class BackgroundTypeExtensions : EnumExtensions<BackgroundType> { }

    class StageTypeExtensions : EnumExtensions<StageType> { }
}
