/*
 * Drives the combat screen's unit cost panels, cooldown sliders, shelf cylinder animations and
 * play-time label from a per-frame coroutine. Initialize must run first: it builds the entity-type
 * lookups from the serialized arrays, creates an active and a normal panel clone under each cost
 * mesh, and caches the player's troop deck and hand. BeginEnter shows the input controllers, takes
 * the world model and starts Tick, which every frame restyles each hand card by level, cooldown
 * and affordability, and refreshes the timer text. Two per-slot flag arrays let each cylinder
 * animation fire once per cooldown transition, and each animation's end re-arms the opposite one.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.Heartbeat;
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Effects;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.UI.Combat.DeployBoards;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
 
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.UI.Combat.Panels
{
    public class CombatView : InGameView
    {
        [SerializeField]
        private TMP_Text playTimeText;

        /// <summary>
        /// Supplies one cylinder per hand slot, looked up by the same index i that walks the troop
        /// hand.
        /// </summary>
        [SerializeField]
        private Shelf unitShelf;

        // cost panel

        [SerializeField]
        private GameObject unitCostActivePrefab;
        [SerializeField]
        private GameObject unitCostNormalPrefab;
        /// <summary>
        /// Text and slider entries are bound to a unit by the EntityTypeHolder on each element;
        /// elements without one are ignored.
        /// </summary>
        [SerializeField]
        private TMP_Text[] UnitCostTexts;
        /// <summary>
        /// Mesh filters without an EntityTypeHolder are bound by array position instead, as
        /// described in InitUnitCost.
        /// </summary>
        [SerializeField]
        private MeshFilter[] UnitCostMeshFilters;
        [SerializeField]
        private Slider[] UnitCooldownSliders;        
        
        [SerializeField]
        private Color unitCostTMP_TextColor_normal = HexConverter.HexToColor(0x463A28);
        [SerializeField]
        private Color unitCostTMP_TextColor_active = HexConverter.HexToColor(0x178167);        
        
        /// <summary>
        /// Length in seconds of both cylinder animations; the animation curves are sampled over
        /// 0..1 of this span.
        /// </summary>
        [SerializeField]
        private float cylinderAnimTime = 0.5f;

        /// <summary>
        /// Caches each unit's cost together with its string form, so the per-frame update reassigns
        /// a stored string instead of formatting the number again.
        /// </summary>
        private EntityDictionary<UnitCostTyple> unitCostDic = new EntityDictionary<UnitCostTyple>(EntityDictionaryFlag.PlayerTroops);
        private EntityDictionary<TMP_Text> unitCostTextDic = new EntityDictionary<TMP_Text>(EntityDictionaryFlag.PlayerTroops);
        private EntityDictionary<MeshFilter> unitCostMeshFilterDic = new EntityDictionary<MeshFilter>(EntityDictionaryFlag.PlayerTroops);
        private EntityDictionary<Slider> unitCooldownSliderDic = new EntityDictionary<Slider>(EntityDictionaryFlag.PlayerTroops);
        /// <summary>
        /// Panel clones created in InitUnitCost; SetCostPanelState switches between each type's
        /// normal and active pair.
        /// </summary>
        private EntityDictionary<GameObject> unitCostNormalPanels = new EntityDictionary<GameObject>(EntityDictionaryFlag.PlayerTroops);
        private EntityDictionary<GameObject> unitCostActivePanels = new EntityDictionary<GameObject>(EntityDictionaryFlag.PlayerTroops);

        [SerializeField]
        private bool showMilliseconds;
        private Coroutine tickCoroutine;

        private FixedDeck deck;
        private FixedHands<EntityCard> playerTroops;

        /// <summary>
        /// Per hand slot, true once the ready animation has been started;
        /// CylinderAnim_CooltimeStart clears it when it finishes, which allows the next ready
        /// animation.
        /// </summary>
        private bool[] cooltimeReady;
        /// <summary>
        /// Per hand slot, true while a cooldown-start animation is not allowed; it starts true so
        /// the first frame cannot play a start animation, and CylinderAnim_CooltimeReady clears it
        /// when it finishes.
        /// </summary>
        private bool[] cooltimeStart;

        /// <summary>
        /// Holds the running cylinder animation for each slot so that starting a new one stops the
        /// previous one first.
        /// </summary>
        private Coroutine[] cylinderAnimCoroutines;

        struct UnitCostTyple
        {
            public int cost;
            public string text;
        }

        enum CostPanelState
        {
            Hide,
            Normal,
            Active
        }

        /// <summary>
        /// Keeps at most one of the two clones visible: Active shows only the active clone, Normal
        /// only the normal one, Hide neither.
        /// </summary>
        void SetCostPanelState(EntityType t, CostPanelState s)
        {
            var active = unitCostActivePanels[t];
            var normal = unitCostNormalPanels[t];
            switch (s)
            {
                case CostPanelState.Active:
                    active.SetActive(true);
                    normal.SetActive(false);
                    break;

                case CostPanelState.Normal:
                    active.SetActive(false);
                    normal.SetActive(true);
                    break;

                case CostPanelState.Hide:
                    active.SetActive(false);
                    normal.SetActive(false);
                    break;
            }
        }        

        /// <summary>
        /// Setting world here is what lets UpdatePlayTime stop returning early; Tick depends on the
        /// state that Initialize built.
        /// </summary>
        public override IEnumerator BeginEnter(CombatUIManager mgr)
        {
            gameObject.SetActive(true);
            SetInputControllersVisible(true, mgr);

            world = WorldModel.Instance;
            tickCoroutine = StartCoroutine(Tick());
            yield break;
        }

        public override IEnumerator BeginExit(CombatUIManager mgr)
        {            
            SetInputControllersVisible(false, mgr);            
            yield break;
        }

        /// <summary>
        /// Builds every lookup and panel clone while the input controllers stay hidden until
        /// BeginEnter.
        /// </summary>
        public override void Initialize(CombatUIManager mgr)
        {
            SetInputControllersVisible(false, mgr);
            InitUnitCost();
        }

        private void SetInputControllersVisible(bool b, CombatUIManager mgr)
        {
            foreach (var controller in mgr.inputControllers)
            {
                controller.gameObject.SetActive(b);
            }
        }

        /// <summary>
        /// Runs once per frame with no exit condition; it ends only when the coroutine is stopped
        /// or Unity stops it with this GameObject.
        /// </summary>
        public IEnumerator Tick()
        {
            while (true)
            {
                UpdateUnitCost();
                UpdatePlayTime(showMilliseconds);
                yield return null;
            }
        }

        /// <summary>
        /// Fills the type-keyed dictionaries from the three serialized arrays, then reads the
        /// player's hand to size the per-slot arrays and show sliders for unlocked units.
        /// </summary>
        private void InitUnitCost()
        {
            // texts

            for (int i = 0; i < UnitCostTexts.Length; i++)
            {
                var textMeshPro = UnitCostTexts[i];
                var typeHolder = UnitCostTexts[i].GetComponent<EntityTypeHolder>();
                if (typeHolder)
                {
                    var accessor = EntityEntryAccessorFactory.Instance.Get(typeHolder.Type);
                    unitCostDic[typeHolder.Type] = new UnitCostTyple()
                    {
                        cost = accessor.Cost,
                        text = accessor.Cost.ToString()
                    };
                    textMeshPro.text = accessor.Cost.ToString();
                    unitCostTextDic[typeHolder.Type] = textMeshPro;
                }
            }

            // renderers

            for (int i = 0; i < UnitCostMeshFilters.Length; i++)
            {
                var meshFilter = UnitCostMeshFilters[i];

                EntityType type = EntityType.None;
                var typeHolder = UnitCostMeshFilters[i].GetComponent<EntityTypeHolder>();
                if (typeHolder)
                {
                    type = typeHolder.Type;
                    unitCostMeshFilterDic[type] = meshFilter;                    
                }
                else
                {
                    // Without a holder, the entity type is taken from position: index 0 maps to
                    // enum value 1, index 1 to value 2, and so on.
                    var temp = (EntityType)(1 + i);
                    type = temp;
                    unitCostMeshFilterDic[type] = meshFilter;
                }

                // The original mesh renderer is hidden; the two prefab clones parented beneath it
                // are what show the cost panel.
                var renderer = meshFilter.GetComponent<Renderer>();
                renderer.enabled = false;

                // 활성화된 애니메이션에 필요한 객체를 생성한다.

                var defaultPanel = meshFilter.transform;
                var actPrefab = unitCostActivePrefab;
                var actPrefabClone = Instantiate(actPrefab);
                var actPanelTrans = actPrefabClone.transform;
                actPanelTrans.SetParent(defaultPanel);
                actPanelTrans.localPosition = Vector3.zero;
                actPanelTrans.localScale = Vector3.one;
                actPanelTrans.localRotation = Quaternion.identity;
                // DontSave keeps the runtime clones out of saved scene data.
                actPrefabClone.hideFlags = HideFlags.DontSave;

                // 비활성화된 애니메이션에 필요한 객체를 생성한다.

                var nrmPrefab = unitCostNormalPrefab;
                var nrmPrefabClone = Instantiate(nrmPrefab);
                var nrmPanelTrans = nrmPrefabClone.transform;
                nrmPanelTrans.SetParent(defaultPanel);
                nrmPanelTrans.localPosition = Vector3.zero;
                nrmPanelTrans.localScale = Vector3.one;
                nrmPanelTrans.localRotation = Quaternion.identity;
                nrmPrefabClone.hideFlags = HideFlags.DontSave;

                // Both clones are registered before SetCostPanelState is called, because that
                // method reads both dictionaries.
                unitCostActivePanels[type] = actPrefabClone;
                unitCostNormalPanels[type] = nrmPrefabClone;
                SetCostPanelState(type, CostPanelState.Normal);
            }

            // sliders

            for (int i = 0; i < UnitCooldownSliders.Length; i++)
            {
                var slider = UnitCooldownSliders[i];
                var colorHolder = UnitCooldownSliders[i].GetComponent<EntityTypeHolder>();
                if (colorHolder)
                {
                    unitCooldownSliderDic[colorHolder.Type] = slider;
                }
            }

            var player = StandalonePlayer.Instance;
            deck = player.troopDeck;
            playerTroops = deck.Hands;

            // Both flag arrays and the coroutine array are sized by the hand, so index i matches
            // the cylinder index used by unitShelf.
            cooltimeReady = new bool[playerTroops.Count];
            cooltimeStart = new bool[playerTroops.Count];
            cooltimeStart = Enumerable.Repeat(true, cooltimeStart.Length).ToArray();

            cylinderAnimCoroutines = new Coroutine[playerTroops.Count];

            // Only cards with Level above zero get their slider shown here; UpdateUnitCost later
            // hides and shows sliders as state changes.
            for (int i = 0; i < playerTroops.Count; i++)
            {
                var card = playerTroops[i];
                if (card.Level > 0)
                {
                    unitCooldownSliderDic[card.EntType].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// For each hand slot it picks one of three styles: hidden for level 0, cooldown (slider
        /// and normal panel), or ready (active panel when affordable). It also starts a cylinder
        /// animation on the frame a unit enters or leaves cooldown.
        /// </summary>
        private void UpdateUnitCost()
        {
            var cooltikmeManager = CooltimeManager.Instance;
            int avail = deck.AvailableResource;
            for (int i = 0; i < playerTroops.Count; i++)
            {
                var card = playerTroops[i];
                var type = card.EntType;
                bool isAvailable = cooltikmeManager.CanUse(type);

                var text = unitCostTextDic[type];
                var slider = unitCooldownSliderDic[type];
                var shelvesCylinder = unitShelf.GetCylinder(i);

                // 레벨이 0인 경우 비표시
                if (card.Level == 0)
                {
                    // Unlocked-level-zero units show no cost, no panel and no slider, and skip the
                    // cooldown animation logic entirely.
                    text.text = string.Empty;
                    SetCostPanelState(type, CostPanelState.Hide);
                    slider.gameObject.SetActive(false);
                    text.SetAllDirty();
                    continue;
                }

                // Reassigns the cached cost string each frame, which also restores it after a
                // level-0 frame blanked it.
                text.text = unitCostDic[type].text;                

                if (isAvailable)
                {
                    // The slider is hidden as soon as the unit is usable; it is shown again only
                    // at the end of CylinderAnim_CooltimeStart.
                    slider.gameObject.SetActive(false);

                    // 쿨타임에서 사용가능상태로 변경되는 순간

                    if (cooltimeReady[i] == false)
                    {
                        // On the first ready frame after a cooldown, any running animation for
                        // this slot is stopped before the ready animation starts.
                        if(cylinderAnimCoroutines[i] != null)
                        {
                            StopCoroutine(cylinderAnimCoroutines[i]);
                        }
                        cooltimeReady[i] = true;
                        cylinderAnimCoroutines[i] = StartCoroutine(CylinderAnim_CooltimeReady(i));
                    }
                    
                    // Affordability decides the style: for example cost 3 with 5 resource
                    // available gives the active colour and panel, while 2 available gives the
                    // normal ones.
                    if (avail >= unitCostDic[type].cost)
                    {
                        text.color = unitCostTMP_TextColor_active;
                        SetCostPanelState(type, CostPanelState.Active);
                    }
                    else
                    {
                        text.color = unitCostTMP_TextColor_normal;
                        SetCostPanelState(type, CostPanelState.Normal);
                    }
                }
                else
                {
                    // The slider mirrors the cooldown manager's normalized progress for this type.
                    var norm = cooltikmeManager.GetNormalizedValue(type);
                    slider.value = norm;
                    
                    // 사용가능상태에서 쿨타임으로 변경되는 순간
                     
                    if (cooltimeStart[i] == false)
                    {
                        // Fires only after the ready animation has finished and cleared
                        // cooltimeStart, so each cooldown start plays the closing animation once.
                        if (cylinderAnimCoroutines[i] != null)
                        {
                            StopCoroutine(cylinderAnimCoroutines[i]);
                        }
                        cylinderAnimCoroutines[i] = StartCoroutine(CylinderAnim_CooltimeStart(i));
                        cooltimeStart[i] = true;
                    }
                    
                    text.color = unitCostTMP_TextColor_normal;
                    SetCostPanelState(type, CostPanelState.Normal);
                }

                // Marks the text for a full rebuild after its string and colour were changed.
                text.SetAllDirty();
            }
        }

        private PlayTimeMessageBuilder _playtimeBuilder;
        /// <summary>
        /// Built on first access with the current showMilliseconds value, so later changes to that
        /// field do not change the format.
        /// </summary>
        private PlayTimeMessageBuilder PlayTimeBuilder
        {
            get
            {
                if (_playtimeBuilder == null)
                {
                    _playtimeBuilder = new PlayTimeMessageBuilder(showMilliseconds);
                }
                return _playtimeBuilder;
            }
        }

        /// <summary>
        /// Returns without work until BeginEnter has assigned world, and writes the label only when
        /// the formatted text changed.
        /// </summary>
        private void UpdatePlayTime(bool useMillisecond)
        {
            if (world == null)
            {
                return;
            }

            SecondTimer timer = world.RunningTimer;
            bool modified;
            var message = PlayTimeBuilder.GetText(timer.Elapsed, out modified);
            if (modified)
            {
                playTimeText.text = message;
            }
        }

        /// <summary>
        /// Formats elapsed seconds as minutes:seconds, optionally with .milliseconds, from
        /// precomputed strings, and rebuilds the string only when a shown component changes.
        /// </summary>
        private class PlayTimeMessageBuilder
        {
            readonly string[] min_texts;
            readonly string[] sec_texts;
            readonly bool useMillisecond;
            readonly string[] ms_texts;

            public PlayTimeMessageBuilder(bool useMillisecond)
            {
                this.useMillisecond = useMillisecond;

                this.min_texts = new string[60];
                for (int i = 0; i < min_texts.Length; i++)
                {
                    this.min_texts[i] = i.ToString();
                }

                // Seconds are zero-padded to two digits, such as "05", while minutes are left
                // unpadded.
                this.sec_texts = new string[60];
                for (int i = 0; i < sec_texts.Length; i++)
                {
                    var t = i.ToString("N0").PadLeft(2, '0');
                    this.sec_texts[i] = t;
                }

                // Milliseconds strings are three digits, "000" to "999"; without milliseconds the
                // array stays empty and is never indexed.
                if (useMillisecond)
                {
                    this.ms_texts = new string[1000];
                    for (int i = 0; i < ms_texts.Length; i++)
                    {
                        var t = i.ToString("N0").PadLeft(3, '0');
                        this.ms_texts[i] = t;
                    }
                }
                else
                {
                    this.ms_texts = new string[0];
                }
            }

            public string GetText(float time, out bool modified)
            {
                // Example: 125.5 seconds gives intTime 125, min 2, sec 5 and millisec 500,
                // formatted as "2:05.500".
                var intTime = (int)time;
                var min = intTime / 60;
                var sec = intTime % 60;
                var millisec = 0;
                if (useMillisecond)
                {
                    millisec = (int)((time - intTime) * 1000f);
                }

                // Minutes wrap at 60 so they stay inside the 60-entry table; 3600 seconds shows as
                // "0:00".
                min %= 60;


                var isUpdateRequired = IsUpdateRequired(min, sec, millisec);
                if (isUpdateRequired)
                {
                    text = CreateText(min, sec, millisec);                    
                    
                    prevMin = min;
                    prevSec = sec;
                    prevMs = millisec;

                    modified = true;
                }
                else
                {
                    modified = false;
                }

                // Returns the cached string even when nothing changed, so callers may use modified
                // to skip assignments.
                return text;
            }

            /// <summary>
            /// Milliseconds only count when they are displayed; otherwise sub-second changes never
            /// force a rebuild.
            /// </summary>
            private bool IsUpdateRequired(int min, int sec, int ms)
            {
                if(prevMin != min)
                {
                    return true;
                }
                if (prevSec != sec)
                {
                    return true;
                }
                if (useMillisecond && prevMs != ms)
                {
                    return true;
                }
                return false;
            }

            private string CreateText(int min, int sec, int ms)
            {
                var sb = new StringBuilder();
                sb.Append(min_texts[min]);
                sb.Append(":");
                sb.Append(sec_texts[sec]);
                if (useMillisecond)
                {
                    sb.Append(".");
                    sb.Append(ms_texts[ms]);
                }                                
                return sb.ToString();
            }


            /// <summary>
            /// The -1 starting values differ from any real component, so the first GetText call
            /// always builds text.
            /// </summary>
            int prevMin = -1;
            int prevSec = -1;
            int prevMs = -1;
            string text = string.Empty;
        }

        /// <summary>
        /// Stays null until BeginEnter runs.
        /// </summary>
        WorldModel world;
        

        // 원형바 칸이 증가하는 에니메이션을 대신 수행하는 코루틴을 활성화합니다.
        private IEnumerator CylinderAnim_CooltimeReady(int index)
        {
            // If the shelf has no cylinder at this index, the coroutine ends at once without
            // clearing cooltimeStart, so no start animation is armed for this slot.
            var cylinder = unitShelf.GetCylinder(index);
            if (!cylinder)
            {
                yield break;
            }

            float currentTime = 0;
            float preValue = cylinder.Value;
            while (currentTime < cylinderAnimTime)
            {
                currentTime += Time.deltaTime * Time.timeScale;                

                // Normalized time goes from 0 to about 1; with cylinderAnimTime 0.5, after 0.25
                // seconds the curve is sampled at 0.5.
                float t = cylinderAnimCurve_CooltimeReady.Evaluate(currentTime / cylinderAnimTime);
                
                // The ready animation moves the cylinder from 1 toward 0; unclamped lerp lets a
                // curve overshoot past either end.
                preValue = Mathf.LerpUnclamped(1, 0, t);
                cylinder.ApplyValue(preValue);

                yield return null;
            }

            // 애니메이션에 대한 콜백을 활성화한다.
            cooltimeStart[index] = false;
            // The last applied value is stored in cylinder.Value once the animation ends.
            cylinder.Value = preValue;
        }

        [SerializeField]
        private AnimationCurve cylinderAnimCurve_CooltimeReady;


        // 원형바 칸이 감소하는 에니메이션을 대신 수행하는 코루틴을 활성화합니다.
        private IEnumerator CylinderAnim_CooltimeStart(int index)
        {
            var cylinder = unitShelf.GetCylinder(index);
            if (!cylinder)
            {
                yield break;
            }

            float currentTime = 0;
            float preValue = cylinder.Value;
            while (currentTime < cylinderAnimTime)
            {
                currentTime += Time.deltaTime * Time.timeScale;

                float t = cylinderAnimCurve_CooltimeStart.Evaluate(currentTime / cylinderAnimTime);

                // The start animation runs the opposite way, from 0 toward 1, with its own curve.
                preValue = Mathf.LerpUnclamped(0, 1, t);
                cylinder.ApplyValue(preValue);

                yield return null;
            }

            // 애니메이션에 대한 콜백을 비활성화 한다.
            cooltimeReady[index] = false;
            // Stores the final frame's value once the closing animation completes.
            cylinder.Value = preValue;

            // 원형바 칸의 닫힘이펙트를 활성화처리한다.
            var pool = CombatEffectPool.Instance.CylinderCloseEffectPool;
            // Spawns the closing effect from the shared combat effect pool at the cylinder's
            // close-effect position.
            var effect = pool.Spawn(cylinder.CloseEffectPos);            

            // 획득가능해진 유닛에 대한 쿨타임 원형바를 활성화시킨다.
            var card = playerTroops[index];
            var entType = card.EntType;
            // Shows the slider only now, after the closing animation, which is why the per-frame
            // cooldown branch never activates it itself.
            unitCooldownSliderDic[entType].gameObject.SetActive(true);
        }

        [SerializeField]
        private AnimationCurve cylinderAnimCurve_CooltimeStart;

        #region Controller

        public override bool OnBackButtonPressed()
        {
            return false;
        }

        #endregion
    }
}
