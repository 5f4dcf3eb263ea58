/*
 * Maps text to ActorStateMachineType values. The exact member name is tried first, then a
 * case-insensitive match against a lowercased copy of every name; e.g. "troopplayer" and
 * "TROOPPLAYER" both give TroopPlayer.
 */
namespace Assets.Game.AI.Actors
{
	using Assets.Game.Core;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class ActorStateMachineTypeExtension
	{
		private static readonly Dictionary<String, ActorStateMachineType> defaultStrTypeTable;
		private static readonly Dictionary<string, ActorStateMachineType> lowercaseStrTypeTable;

		static ActorStateMachineTypeExtension()
		{
			Array arr = Enum.GetValues(typeof(ActorStateMachineType));
			defaultStrTypeTable = new Dictionary<string, ActorStateMachineType>();
			lowercaseStrTypeTable = new Dictionary<string, ActorStateMachineType>();

			foreach (object o in arr)
			{
				string str = o.ToString();
				defaultStrTypeTable[str] = (ActorStateMachineType)o;
				// If two member names lowercase to the same text, the one later in GetValues order
				// wins in this table.
				lowercaseStrTypeTable[str.ToLower()] = (ActorStateMachineType)o;
			}
		}

		public static ActorStateMachineType Get(string key)
		{
			ActorStateMachineType ret;
			if (defaultStrTypeTable.TryGetValue(key, out ret))
			{
				return ret;
			}

			if (lowercaseStrTypeTable.TryGetValue(key.ToLower(), out ret))
			{
				return ret;
			}

			// An unknown key trips the assertion and then throws, so callers never receive a
			// default value.
			String errorMsg = "cannot find StateMachineType : " + key;
			Debug.Assert(false, errorMsg);
			throw new KeyNotFoundException(errorMsg);
		}
	}
}
