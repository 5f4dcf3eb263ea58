/*
 * Holds a recorded list of combat commands plus player-name metadata and converts it to and from
 * JSON with LitJson. Single commands and metadata each have their own JSON helpers. Serialize
 * builds the whole log by hand so the metadata is indented and each command sits on one line.
 * Deserialize and Load parse it back with JsonMapper. Equality compares the metadata first and
 * then every command in order.
 */
namespace Assets.Game.Commands
{
	using System.Collections.Generic;
    using System.Text;
    using Assets.Game.Entities;
    using LitJson;

	/// <summary>
	/// POD that handles metadata we want to persist but don't require
	/// in the normal pipeline. Good to for reference to older games we
	/// need to replay
	/// </summary>
	public struct CombatLogMetadata
	{
		public string PlayerAlphaName { get; set; }
		public string PlayerBravoName { get; set; }


		/// <summary>
		/// Names compare by string value; two null names count as equal.
		/// </summary>
		public static bool operator ==(CombatLogMetadata a, CombatLogMetadata b)
		{
			if (a.PlayerAlphaName != b.PlayerAlphaName)
				return false;

			if (a.PlayerBravoName != b.PlayerBravoName)
				return false;

			return true;
		}

		public static bool operator !=(CombatLogMetadata a, CombatLogMetadata b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			//Check for null and compare run-time types.
			if ((obj == null))
				return false;

			if (object.ReferenceEquals(this, obj))
				return true;

			if (this.GetType() != obj.GetType())
				return false;

			CombatLogMetadata cmp = (CombatLogMetadata)obj;
			return (this == cmp);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	/// <summary>
	/// Stores CombatCommands
	/// </summary>
	public class CombatLog
	{
        /// <summary>
        /// Registers conversions so float properties such as X, Y and Height are written as doubles
        /// and read back as floats by JsonMapper; the registration is global to JsonMapper and runs
        /// before any member of CombatLog is used.
        /// </summary>
        static CombatLog()
        {
            ImporterFunc<double, float> importer = val => (float)val;
            JsonMapper.RegisterImporter(importer);

            ExporterFunc<float> exporter = (val, writer) => writer.Write((double)val);
            JsonMapper.RegisterExporter(exporter);
        }

		public CombatLogMetadata Metadata { get; set; }
		public List<CombatCommand> Commands { get; set; }

		/// <summary>
		/// Produces compact one-line JSON, which Serialize relies on to keep each command on its
		/// own line.
		/// </summary>
		public static string ToJson(CombatCommand cmd)
		{
			var result = JsonMapper.ToJson(cmd);
			return result;
		}

		public static CombatCommand ToCommand(string json)
		{
			var result = JsonMapper.ToObject<CombatCommand>(json);
			return result;
		}

		/// <summary>
		/// Pretty-printed with an indent of 2, which Serialize then shifts right by four more
		/// spaces.
		/// </summary>
		public static string ToJson(CombatLogMetadata metadata)
		{
			var sb = new StringBuilder();
			var writer = new JsonWriter(sb);
			writer.PrettyPrint = true;
			writer.IndentValue = 2;
			JsonMapper.ToJson(metadata, writer);
			return sb.ToString();
		}

		public static CombatLogMetadata ToMetadata(string json)
		{
			var result = JsonMapper.ToObject<CombatLogMetadata>(json);
			return result;
		}
		
        public string Serialize()
        {
            var sb = new StringBuilder();

            sb.AppendLine("{");
			sb.Append("  \"Metadata\" : ");
			var metadata = ToJson(this.Metadata);

			// Get the log metadata to respect padding
			foreach(var line in metadata.Split('\n'))
			{
				// The closing brace of the metadata object gets the comma that separates it from
				// the Commands member.
				if (line == "}")
                	sb.AppendLine("    " + line + ",");
				else
					sb.AppendLine("    " + line);
			}
            
			// Each command on its own line
            sb.AppendLine("  \"Commands\" : [");
            // Commands must be non-null; with zero commands the loop writes nothing and the array
            // is empty. With three commands, only the first two get trailing commas.
            for (var idx = 0; idx < this.Commands.Count; idx++)
            {
                var cmd = this.Commands[idx];

                // Add comma to everything but last command
                if (idx != (this.Commands.Count - 1))
                    sb.AppendLine("    " + ToJson(cmd) + ",");
                else
                    sb.AppendLine("    " + ToJson(cmd));
            }
            sb.AppendLine("  ]");
            sb.AppendLine("}");

            return sb.ToString();
        }

		/// <summary>
		/// Returns a new log and leaves this instance unchanged, unlike Load.
		/// </summary>
		public CombatLog Deserialize(string json)
		{
            var result = JsonMapper.ToObject<CombatLog>(json);
            return result;
		}

		public void Load(string json)
		{
			// Replaces both properties of this instance with the parsed ones, keeping the parsed
			// list rather than copying it.
			var log = JsonMapper.ToObject<CombatLog>(json);
			this.Commands = log.Commands;
			this.Metadata = log.Metadata;
		}

		public static bool operator ==(CombatLog a, CombatLog b)
		{
			if (object.ReferenceEquals(a, b))
				return true;

			if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
				return false;

			// Metadata compares by player names only; both Commands lists must be non-null for the
			// count check that follows.
			if (a.Metadata != b.Metadata)
				return false;

			// Must have same number of commands
			if (a.Commands.Count != b.Commands.Count)
				return false;

			// Every single command must match up
			for(var idx=0; idx < a.Commands.Count; ++idx)
			{
				var lhs = a.Commands[idx];
				var rhs = b.Commands[idx];
				// Order matters: the same commands in a different order make the logs unequal.
				if (lhs != rhs)
					return false;
			}

			return true;
		}
		
		public static bool operator !=(CombatLog a, CombatLog b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			// Check for null and compare run-time types.
			if ((obj == null))
				return false;

			if (object.ReferenceEquals(this, obj))
				return true;

			// The exact run-time type check means an instance of a derived class never equals a
			// plain CombatLog.
			if (this.GetType () != obj.GetType ())
				return false;

			CombatLog cmp = (CombatLog)obj;
			return (this == cmp);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
