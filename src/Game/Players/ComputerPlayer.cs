/*
 * A single computer-controlled player per scene that picks a strategy from its injected settings
 * and forwards game start, game finish and fixed ticks to it. Construct must be injected before
 * OnGameStart, since it creates the strategy.
 */
using System;
using UnityEngine;
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Entities;
using Zenject;

namespace Assets.Game.Players
{
    [Serializable]
    public class ComputerPlayerSettings
    {
        public PlayerType playerMode = PlayerType.Bot; //Controller, AI 선택
    }

    public class ComputerPlayer : AbstractPlayer
    {
        public static ComputerPlayer Instance { get; private set; }

        IComputerStrategy strategy;
        [SerializeField] private ComputerPlayerSettings settings;

        [Inject]
        public void Construct(ComputerPlayerSettings settings)
        {
            this.settings = settings;
            var type = settings.playerMode;
            // The object name is the team followed by the mode, joined with an underscore.
            name = string.Format("{0}_{1}", Team, type);
            switch (type)
            {
                case PlayerType.Bot:
                    strategy = new BotComputerStrategy(this);
                    break;
                case PlayerType.Dummy:
                    strategy = new DummyComputerStrategy(this);
                    break;
                default:
                    Debug.Assert(false, "unknown player type : {0}", type);
                    break;
            }
        }

        private void Awake()
        {
            // Only one instance may exist at a time; OnDestroy clears the static slot again.
            Debug.Assert(Instance == null);
            Instance = this;
        }

        private void OnDestroy()
        {
            Debug.Assert(Instance == this);
            Instance = null;
        }
        public override void OnGameStart()
        {
            base.OnGameStart();

            strategy.OnGameStart();
        }

        public override void OnGameFinish()
        {
            // The strategy is told first, then the whole object is deactivated.
            strategy.OnGameFinish();
            this.gameObject.SetActive(false);
        }
        public override void FixedTick(float dt)
        {
            strategy.Update(dt);
        }
    }
}
