/*
 * Keeps the injected MainController and publishes itself through the static Instance when it is
 * constructed; Initialize has no body.
 */
using Assets.Game.Entities;
using Assets.Game.Core;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Combat.Panels;
using UnityEngine;
using Zenject;
using Vexe.Runtime.Types;
using Assets.Game.Arena;

namespace Assets.Game.Misc
{
    /// <summary>
    /// Used in main state
    /// </summary>
    public class QueryHelper : IInitializable
    {
        MainController main;

        /// <summary>
        /// Overwritten by each construction, so it refers to the most recently built helper.
        /// </summary>
        public static QueryHelper Instance { get; private set; }

        public QueryHelper(DiContainer container, MainController main)
        {
            Instance = this;
            this.main = main;
        }

        public void Initialize()
        {
        }
    }
}
