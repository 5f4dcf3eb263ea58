/*
 * Declares spell behaviour that runs as a coroutine, along with a reset and a level setter.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Game.Spells
{
    internal interface ISpellLogic
    {
        IEnumerator Execute();
        void Reset();
        void SetLevel(int level);
    }
}
