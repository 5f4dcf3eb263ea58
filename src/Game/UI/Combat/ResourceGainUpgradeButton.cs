/*
 * Runs the resource upgrade button in combat. It registers itself as a static single instance and
 * listens to the player's troop deck for resource changes and manual-upgrade changes. It keeps the
 * upgrade panel's cost display and the plank animation in step with the deck's level. A click
 * during running combat asks the deck to upgrade. On success it refreshes the panel, plays the
 * upgraded animation and sound, removes one resource display block and sets every gear to the new
 * level; on failure it plays the touched animation. In challenge stages the panel rig is scaled to
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Assets.Game.Entities;
using Assets.Game.Core;
using Assets.Game.Sounds;

namespace Assets.Game.UI.Combat
{
    public class ResourceGainUpgradeButton : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; the assertions expect only one live button.
        /// </summary>
        public static ResourceGainUpgradeButton Instance;
        Decks.FixedDeck deck;
        DeployBoards.UpgradePanel upgradePanel;
        /// <summary>
        /// Last level written to the panel's cost display; it starts at -1 so the first refresh
        /// writes the cost for the deck's starting level.
        /// </summary>
        int displayLevel = -1;

        Button buttonComp;
        Players.StandalonePlayer player;
        public bool Interactable
        {
            get
            {
                return buttonComp.interactable;
            }
            set
            {
                buttonComp.interactable = value;
            }
        }
        [Inject]
        public void Construct(Players.StandalonePlayer player)
        {
            this.player = player;
        }

        DeployBoards.Shelf shelf;

        [SerializeField]
        private Animation upgradePlankAnim;

        private const string ANIM_NAME_Upgradable = "UpgradePlank_Upgradable";
        private const string ANIM_NAME_Upgraded = "UpgradePlank_Upgraded";
        private const string ANIM_NAME_Touched = "UpgradePlank_Touched";

        AudioClip gearUpgradeClip;

        private void Awake()
        {
            Debug.Assert(Instance == null);
            Instance = this;
            buttonComp = GetComponent<Button>();
            buttonComp.onClick.AddListener(() => OnClick());
            upgradePanel = GetComponent<DeployBoards.UpgradePanel>();
            Debug.Assert(this.upgradePanel != null, "Cannot find UpgradePanel component");
            // The deck comes from the injected player, so Construct must have run before Awake
            // reads it.
            this.deck = player.troopDeck;

            deck.OnChanged += OnResourceChange;
            deck.OnManualUpgradeChanded += this.Deck_OnManualUpgradeChanded;

            this.shelf = GetComponentInParent<DeployBoards.Shelf>();
            UpdateButtonContent();
        }
        private void Start()
        {
            DeployBoards.ResourceDisplayBlock rdb = shelf.GetResourceDisplayBlock();
            if (rdb)
            {
                // One block for each level still to gain: with a max level of 5 and a current
                // level of 2, three blocks are shown, and each successful upgrade later detaches
                // one.
                rdb.BlockCount = ResourceLevels.Food.MaxLevel - this.deck.CurrentLevel;
            }
            gearUpgradeClip = AudioClipRegistry.Instance.UI.ingame_upgradeGear;

            var current = Stages.LaunchableStageRegistry.Current;
            if (current.Config.stage == Stages.StageType.Challenge) {
                // Zero scale hides the panel rig while leaving the button's object active.
                this.upgradePanel.PanelRigTransform.localScale = new Vector3(0, 0, 0);
            }
        }

        /// <summary>
        /// The button's interactable state follows the deck's manual-upgrade flag.
        /// </summary>
        private void Deck_OnManualUpgradeChanded(bool next) {
            if (next) {
                this.buttonComp.interactable = true;
            }
            else {
                this.buttonComp.interactable = false;
            }
        }

        /// <summary>
        /// Resource changes outside running combat do not touch the display.
        /// </summary>
        private void OnResourceChange(float diff, float prev, float curr)
        {
            if (!IsGameRunning())
            {
                return;
            }

            this.UpdateButtonContent();
        }

        /// <summary>
        /// The cost text is rewritten only when the level differs from the one shown. At max level
        /// it shows the max label, with zero max resource it shows zero, and otherwise it shows the
        /// deck's upgrade cost. The upgradable animation and the background flag are re-evaluated
        /// on every call.
        /// </summary>
        private void UpdateButtonContent()
        {
            if(displayLevel != deck.CurrentLevel ) {
                if (deck.MaxLevel == deck.CurrentLevel) {
                    this.upgradePanel.ChangeRequiredResourceToMax();
                }
                else {
                    if (deck.MaxResource == 0) {
                        upgradePanel.ChangeRequiredResourceToZero();
                    }
                    else {
                        upgradePanel.SetRequiredResource(deck.UpgradeCost);
                    }
                }
                this.displayLevel = deck.CurrentLevel;
            }
            var changed = this.deck.Upgradable;
            if (changed)
            {
                upgradePlankAnim.Play(ANIM_NAME_Upgradable);
            }
            else
            {
                // Stops only the upgradable loop, so an upgraded or touched animation already
                // playing is not cut off.
                if (upgradePlankAnim.IsPlaying(ANIM_NAME_Upgradable)) upgradePlankAnim.Stop();
            }
            // At max level the background flag is left as it is.
            if( displayLevel != deck.MaxLevel) {
                upgradePanel.SetBackgroundAvailableFlag(changed);
            }
        }

        void OnDestroy()
        {
            Debug.Assert(Instance == this);
            Instance = null;
        }

        bool IsGameRunning()
        {
            var w = WorldModel.Instance;
            if (w == null)
            {
                return false;
            }

            if (w.CombatPhase != CombatPhase.Running)
            {
                return false;
            }

            return true;
        }

        private void OnClick()
        {
            if (!IsGameRunning())
            {
                return;
            }

            // Upgrade reports whether the deck actually levelled up; the two branches below give
            // success and failure feedback.
            if (deck.Upgrade())
            {
                UpdateButtonContent();

                if (shelf)
                {
                    DeployBoards.RotatingPlank rp = shelf.GetPlank();
                    if (rp)
                    {
                        upgradePlankAnim.Play(ANIM_NAME_Upgraded);

                        Sounds.SFXServiceLocator.GetService().PlayUI(gearUpgradeClip, transform.position);
                    }
                    DeployBoards.ResourceDisplayBlock rdb = shelf.GetResourceDisplayBlock();
                    if (rdb)
                    {
                        rdb.DetachLeftMostOne();
                    }
                    // Null entries in the gear list are skipped, and every other gear is set to
                    // the deck's new level.
                    foreach(var g in shelf.GetGears()) {
                        if (g == null) { continue; }
                        g.SetGearLevel(deck.CurrentLevel);
                    }
                }
            }
            else
            {
                if (shelf)
                {
                    DeployBoards.RotatingPlank rp = shelf.GetPlank();
                    if (rp)
                    {
                        // Stopping first makes the touched animation replace whatever plank
                        // animation is playing.
                        upgradePlankAnim.Stop();
                        upgradePlankAnim.Play(ANIM_NAME_Touched);
                    }
                }
            }
        }
    }
}
