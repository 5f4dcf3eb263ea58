/*
 * Declares an empty helper class with no members.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Game.AI
{
	public class EntityStateMachineHelper
	{
		
	}
}
