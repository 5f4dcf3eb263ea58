/*
 * Serializable data holding a character effect prefab, exposed on a BaseBehaviour component so it
 * can be set per object. Warning 0168, for a declared but unused variable, is silenced for the
 * whole file.
 */
#pragma warning disable 0168
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.QuaneRio.MathLib;
using Common;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;
using Zenject;
using Debug = UnityEngine.Debug;
using GameObject = UnityEngine.GameObject;
using IEnumerator = System.Collections.IEnumerator;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Assets.Game.Spells
{
    [Serializable]
    public class SpellConfig_GenericCharacter
    {
        public GameObject characterEffectPrefab;
    }

    internal class SpellConfigHolder_GenericCharacter : BaseBehaviour
    {
        public SpellConfig_GenericCharacter config;
    }
}
