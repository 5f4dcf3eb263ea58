/*
 * Loads the normal and extra stage lists from text resources under "Stages/" when the type is
 * first used. Each non-empty line is split on commas. The first field names a file and keys a
 * ConfigModel parsed from the whole line. Each file name is also parsed into a StageKey whose
 * StageName maps back to the file. Callers use the resulting stage-name and file-name arrays, the
 * name lookups, FindSimilar and the preloaded configs.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Stages
{
    class StageMappingTable
    {
        public const string NormalFileName = "list-normal";
        public const string ExtraFileName = "list-extra";

		public static readonly StageMappingTable Normal;
		public static readonly StageMappingTable Extra;

		/// <summary>
		/// Loads the normal list first, then the extra list. A missing resource gives an empty
		/// table instead of an error.
		/// </summary>
		static StageMappingTable()
		{
			string assetPath = ListAssetPath(NormalFileName);
			var lines = LoadConfigLines(assetPath);
			Normal = new StageMappingTable(lines);

            assetPath = ListAssetPath(ExtraFileName);
            lines = LoadConfigLines(assetPath);
            Extra = new StageMappingTable(lines);
        }

        public StageMappingTable(string[] lines)
        {
            configTable = new Dictionary<string, ConfigModel>();
            foreach (var line in lines)
            {
                var csvs = line.Split(',');
                var config = new ConfigModel();
                config.LoadCsv(csvs);
                // A repeated first field replaces the earlier line's config. The same happens in
                // temp when two file names share one StageName.
                configTable[csvs[0]] = config;
            }
            // ---------------------

            var keys = configTable.Keys;

            // ------------
            var temp = new Dictionary<string, string>();
            foreach (var k in keys)
            {
                var stagekey = StageKey.FromName(k);
                var stagename = stagekey.StageName;
                temp[stagename] = k;
            }

            table = temp;
            // -------------------

            this.StageNames = this.table.Keys.ToArray();
            this.FileNames = this.table.Values.ToArray();

            this.stageList = this.table.Keys.ToList();
            this.fileList = this.table.Values.ToList();
        }
        
        /// <summary>
        /// Adds ".txt", while ListAssetPath does not, because Resources.Load takes paths without an
        /// extension.
        /// </summary>
        public static string ListFileNameWithExtension(string name)
        {
            return name + ".txt";
        }

        public static string ListAssetPath(string name)
        {
            return "Stages/" + name;
        }

        private readonly Dictionary<string, string> table;
        private readonly Dictionary<string, ConfigModel> configTable;

        public readonly string[] StageNames;
        public readonly string[] FileNames;

        public Dictionary<string, ConfigModel> PreloadedConfigTable
        {
            get
            {
                return configTable;
            }
        }

        /// <summary>
        /// Maps a stage name to its file name; an unknown name throws KeyNotFoundException.
        /// </summary>
        public string this[string idx]
        {
            get
            {
                return table[idx];
            }
        }
        
        
        private readonly List<string> stageList;
        private readonly List<string> fileList;

        private static string[] LoadConfigLines(string filepath)
        {
            TextAsset ta = Resources.Load<TextAsset>(filepath);
            if (ta == null)
            {
                return new string[0];
            }

            // Splits on '\n', strips '\r' so Windows line endings leave no trailing character,
            // trims, drops blank lines and sorts what remains.
            var lines = ta.text.Split('\n');
            for(int i = 0; i < lines.Length; i++)
            {
                lines[i] = lines[i].Replace("\r", string.Empty).Trim();
            }

            var r = new List<string>();

            foreach (var l in lines)
            {
                if (l == string.Empty)
                {
                    continue;
                }
                r.Add(l);
            }

            r.Sort();
            return r.ToArray();
        }

        /// <summary>
        /// Returns the name itself if it is a listed file. Otherwise it strips the "_Config",
        /// "_Player" and "_Stats" suffixes anywhere in the name and finds the first file ending in
        /// "/" plus the rest, then places the original name in that file's directory. For
        /// "S3_Player" and file "Stages/W1/S3", the result is Stages/W1 combined with "S3_Player".
        /// With no match, it returns an empty string.
        /// </summary>
        public string FindSimilar(string name)
        {
            foreach(var file in FileNames)
            {
                if(file == name)
                {
                    return file;
                }
            }


            string[] suffixes = new[] { "_Config", "_Player", "_Stats" };
            string finder = name;
            foreach(var s in suffixes)
            {
                finder = finder.Replace(s, string.Empty);
			}

            finder = "/" + finder;

            string dirname = string.Empty;
            foreach(var f in FileNames)
            {
                if (f.EndsWith(finder))
                {
                    dirname = Path.GetDirectoryName(f);
                    break;
                }
            }

            if (dirname.Length > 0)
            {
                // Path.Combine uses the platform's separator, which may differ from the '/' used
                // in the match.
                return Path.Combine(dirname, name);
            }

            return string.Empty;
        }

		/// <summary>
		/// Looks up the stage name, then the file name; an unknown name at either step throws
		/// KeyNotFoundException.
		/// </summary>
		public ConfigModel GetPreloadedConfig(string stagename)
        {
            string fname = table[stagename];
            return PreloadedConfigTable[fname];
        }
    }
}
