/*
 * Base behaviour for a player on one team that turns troop placements and spell casts into combat
 * commands and hands them to the main controller. The controller must be injected through Main
 * before any command is sent or the game starts. Each Immediate method queues its command and then
 * asks the controller to flush at once. Enabling the component starts a per-frame coroutine and
 * disabling it stops that coroutine, while subclasses supply the fixed-step tick and the
 * end-of-game handling.
 */
using System.Collections;
using Assets.QuaneRio.FixedPoint;
using Assets.Game.Commands;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Main;
using UnityEngine;
using Vexe.Runtime.Types;


namespace Assets.Game.Players
{
    public abstract class AbstractPlayer : BaseBehaviour
    {
        #region field

        MainController main;

        private DebugCardDeployer debugCardDeployer;

        [SerializeField]
        private Team team;

        int elapsedMilliseconds = 0;

        Coroutine tickCoroutine;

        private Fixed32 elapsedFixed32 = Fixed32.Zero;

        #endregion


        #region properties

        public MainController Main
        {
            set { main = value; }
        }

        public Team Team
        {
            get { return team; }
        }

        /// <summary>
        /// Converts milliseconds to seconds, so 1500 gives 1.5f.
        /// </summary>
        protected float ElapsedSecond
        {
            get { return ElapsedMilliseconds/1000.0f; }
        }

        protected Fixed32 ElapsedFixed32
        {
            get { return elapsedFixed32; }
            private set { elapsedFixed32 = value; }
        }

        protected int ElapsedMilliseconds
        {
            get { return elapsedMilliseconds; }
            private set { elapsedMilliseconds = value; }
        }

        #endregion


        #region command casting

        /// <summary>
        /// Builds a PlaceTroop command stamped with this player's team, queues it, and then has the
        /// controller flush its queue straight away.
        /// </summary>
        public void PlaceTroopImmediate(EntityType unittype, float x, float y, int lv)
        {
            var cmd = new CombatCommand()
            {
                CmdType = CombatCommandType.PlaceTroop, 
                Team = team, 
                UnitType = unittype, 
                X = x, 
                Y = y, 
                Lv = lv
            };

            PushCommand(cmd);
            main.FlushCommand();
        }


        public void CastSpellImmediate(EntityType unittype, float x, float y, float height, int lv)
        {
            var cmd = new CombatCommand()
            {
                CmdType = CombatCommandType.CastSpell,
                Team = team,
                UnitType = unittype,
                X = x,
                Y = y,
                Height = height,
                Lv = lv
            };

            PushCommand(cmd);
            main.FlushCommand();
        }

        /// <summary>
        /// Every command passes through here, so the controller must be assigned through Main
        /// first.
        /// </summary>
        protected void PushCommand(CombatCommand cmd)
        {
            Debug.Assert(main != null, "main is not assigned");
            main.PushCommand(cmd);
        }

        #endregion


        #region mono

        public virtual void OnGameStart()
        {
            Debug.Assert(main != null, "main not registered");

            var wmodel = WorldModel.Instance;

            var tower = wmodel.KnownCache.GetTower(Team);
        }

        /// <summary>
        /// The handle is kept so that OnDisable stops this same coroutine.
        /// </summary>
        void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginDebugTick());
        }

        void OnDisable()
        {
            StopCoroutine(tickCoroutine);
        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        public abstract void OnGameFinish();

        IEnumerator BeginDebugTick()
        {
            while (true)
            {
                yield return null;
            }
        }


        /// <summary>
        /// Because of the Conditional attribute, calls to this method are kept only when
        /// UNITY_EDITOR is defined, so it runs only in the editor.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        private void DebugTick()
        {
            if (debugCardDeployer != null)
            {
                debugCardDeployer.Update();
            }
        }

        /// <summary>
        /// Each concrete player supplies its own per-step logic for the elapsed time dt.
        /// </summary>
        public abstract void FixedTick(float dt);
        #endregion
    }
}
