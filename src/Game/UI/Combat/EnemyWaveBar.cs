/*
 * Shows upcoming enemy waves as markers that slide across a bar toward an end point and disappear
 * when the wave arrives. Wave events from the system event dispatcher create a marker. Each
 * marker's timer, spawn time, alarm flag and event type are kept in dictionaries keyed by its
 * RectTransform. BeginTick waits for the world model, announces Combat_WaveBarReady, then runs
 * Tick each frame. Tick moves each marker, starts the tooltip alarm shortly before a wave, and
 * removes markers that are past their time. When the combat phase leaves Ready or Running, the
 * loop stops the alarm and destroys the tooltip.
 */
using Assets.QuaneRio.Heartbeat;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Main;
using Assets.Game.Stages;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.UI.Combat
{
    public class EnemyWaveBar : MonoBehaviour
    {
        public WaveAlarmTooltip WaveTooltip;

        [SerializeField]
        private RectTransform spawnPoint;
        [SerializeField]
        private RectTransform endPoint;
        [SerializeField]
        private Image endPointIcon;
        [SerializeField]
        private Sprite[] endPointIconSprites;

        [SerializeField]
        private GameObject bossWavePrefab;
        [SerializeField]
        private GameObject normalWavePrefab;
        [SerializeField]
        private GameObject randomUnitWavePrefab;

        private Coroutine tickCoroutine;

        /// <summary>
        /// Length of the whole bar in seconds; waves further away than this start at the spawn
        /// point.
        /// </summary>
        private float TotalSpawnTime = 60;
        /// <summary>
        /// Captured once in Start; if a point is unassigned its position stays at the zero vector.
        /// </summary>
        private Vector3 spawnPointPosition;
        private Vector3 endPointPosition;

        /// <summary>
        /// Every key here appears in all four dictionaries below; entries are added together in
        /// OnSystemEvent and removed together in Tick or ClearAll.
        /// </summary>
        private List<RectTransform> waveUIList = new List<RectTransform>();
        private Dictionary<RectTransform, SecondTimer> waveUIElapsedTimeDic = new Dictionary<RectTransform, SecondTimer>();
        private Dictionary<RectTransform, float> waveUISpawnTimeDic = new Dictionary<RectTransform, float>();
        private Dictionary<RectTransform, bool> checkWaveAlarmStartDic = new Dictionary<RectTransform, bool>();
        private Dictionary<RectTransform, SystemEventType> waveUITypeDic = new Dictionary<RectTransform, SystemEventType>();

        private WorldModel world;
        private Coroutine waveAlarmCoroutine;

        private void OnEnable()
        {
            if (SystemEventDispatcher.Instance != null)
            {
                SystemEventDispatcher.Instance.OnSystemEvent += OnSystemEvent;
            }
            tickCoroutine = StartCoroutine(BeginTick());
        }

        private void OnDisable()
        {
            if (SystemEventDispatcher.Instance != null)
            {
                SystemEventDispatcher.Instance.OnSystemEvent -= OnSystemEvent;
            }
        }

        private void Start()
        {
            if (spawnPoint != null)
            {
                spawnPointPosition = spawnPoint.transform.localPosition;
            }
            if (endPoint != null)
            {
                endPointPosition = endPoint.transform.localPosition;
            }
            WaveTooltip.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns true to keep BeginTick waiting. The result depends only on the final world
        /// check, so waiting ends as soon as WorldModel.Instance exists. While a stage is
        /// registered, it also picks the end icon by using the stage background value as an index
        /// into endPointIconSprites.
        /// </summary>
        private bool CheckCoroutineCondition()
        {
            bool isReady = true;
            if (LaunchableStageRegistry.Current != null)
            {
                int currentBackground = (int)LaunchableStageRegistry.Current.Config.background;
                endPointIcon.sprite = endPointIconSprites[currentBackground];
                if (SystemEventDispatcher.Instance != null)
                {
                    SystemEventDispatcher.Instance.OnSystemEvent += OnSystemEvent;
                    isReady = false;
                }
                else
                {
                    isReady = true;
                }
            }

            world = WorldModel.Instance;
            if (world != null)
            {
                isReady = false;
            }
            else
            {
                isReady = true;
            }
            return isReady;
        }

        IEnumerator<object> BeginTick()
        {
            while (CheckCoroutineCondition()) yield return null;
            SystemEventDispatcher.Instance.Dispatch(SystemEventType.Combat_WaveBarReady);
            yield return null; // Await all wave bar to init

            while (true)
            {
                Tick();
                yield return null;

                // Tick has already run once before the phase is checked, so at least one tick
                // happens even if combat has already left Ready or Running.
                if (world.CombatPhase == CombatPhase.Ready || world.CombatPhase == CombatPhase.Running)
                    continue;
                else
                    break;
            }

            if(waveAlarmCoroutine != null)
            {
                StopCoroutine(waveAlarmCoroutine);
                waveAlarmCoroutine = null;
            }
            // The tooltip is destroyed only after any running alarm coroutine has been stopped.
            Destroy(WaveTooltip.gameObject);
        }

        /// <summary>
        /// Iterates backwards because markers are removed from waveUIList inside the loop.
        /// </summary>
        private void Tick()
        {
            for (int i = waveUIList.Count - 1; i >= 0; i--)
            {
                RectTransform target = waveUIList[i];

                float max = waveUISpawnTimeDic[target];
                float elapsed = waveUIElapsedTimeDic[target].Elapsed;

                float startXpos = spawnPointPosition.x;
                // A wave due in less than the bar length starts partway along the bar, in
                // proportion to its time. For example, with spawn x 0, end x 600 and a spawn time
                // of 30, the start is 600 + (0 - 600) * 0.5 = 300. Longer times are clamped to 60,
                // so a wave due in 90 seconds crosses the whole bar in 60 and is removed then.
                if (max < TotalSpawnTime)
                {
                    startXpos = endPointPosition.x + (startXpos - endPointPosition.x) * (max / TotalSpawnTime);
                }
                else
                {
                    max = TotalSpawnTime;
                }

                if (elapsed <= max)
                {
                    // The fraction of this wave's own time that has passed maps the marker
                    // linearly from its start x to the end x.
                    float t = (elapsed / max);
                    float xpos = Mathf.Lerp(startXpos, endPointPosition.x, t);

                    Vector2 pos = target.localPosition;
                    pos.x = xpos;
                    target.localPosition = pos;

                    // The alarm starts at most once per marker: when less than
                    // WaveTooltip.WaveAlarmTime remains, the flag is set and the tooltip switches
                    // to the boss or normal look.
                    if (checkWaveAlarmStartDic[target] == false)
                    {
                        float timeToSpawn = max - elapsed;
                        if (timeToSpawn < WaveTooltip.WaveAlarmTime)
                        {
                            checkWaveAlarmStartDic[target] = true;

                            if(waveUITypeDic[target] == SystemEventType.Combat_BossWaveWillCome)
                            {
                                WaveTooltip.ChangeToBoss();
                            }
                            else
                            {
                                WaveTooltip.ChangeToNormal();
                            }

                            waveAlarmCoroutine = StartCoroutine(WaveTooltip.StartToAlarm());
                        }
                    }
                }
                else // End of Bar
                {
                    // Past its time, the marker is destroyed, its timer is released from the
                    // global clock, and all of its entries are dropped.
                    Destroy(target.gameObject);
                    Clock.Global.RemoveTimer(waveUIElapsedTimeDic[target]);
                    waveUIElapsedTimeDic.Remove(target);
                    waveUISpawnTimeDic.Remove(target);
                    checkWaveAlarmStartDic.Remove(target);
                    waveUITypeDic.Remove(target);
                    waveUIList.Remove(target);
                }
            } // for
        }

        /// <summary>
        /// Releases every marker and its global-clock timer, the same way Tick does for an expired
        /// one; called from OnDestroy.
        /// </summary>
        private void ClearAll()
        {
            for (int i = waveUIList.Count - 1; i >= 0; i--)
            {
                RectTransform target = waveUIList[i];
                Destroy(target.gameObject);
                Clock.Global.RemoveTimer(waveUIElapsedTimeDic[target]);
                waveUIElapsedTimeDic.Remove(target);
                waveUISpawnTimeDic.Remove(target);
                checkWaveAlarmStartDic.Remove(target);
                waveUITypeDic.Remove(target);
                waveUIList.Remove(target);
            }
        }

        private void OnDestroy()
        {
            ClearAll();
        }

        /// <summary>
        /// Only the normal-wave, boss-wave and random-unit events create a marker; all other events
        /// are ignored.
        /// </summary>
        private void OnSystemEvent(SystemEvent evt)
        {
            GameObject instance = null;
            bool isNormal = true;
            if (evt.evt == SystemEventType.Combat_NormalWaveWillCome)
            {
                instance = Instantiate(normalWavePrefab);
            }
            else if (evt.evt == SystemEventType.Combat_BossWaveWillCome)
            {
                instance = Instantiate(bossWavePrefab);
            }
            else if (evt.evt == SystemEventType.Combat_RandomUnitWillCome)
            {
                instance = Instantiate(randomUnitWavePrefab);
                isNormal = false;
            }

            if (instance)
            {
                RectTransform waveUI = instance.GetComponent<RectTransform>();
                instance.transform.SetParent(transform, false);

                // addtionalInfo is stored as the seconds until the wave arrives, which Tick uses
                // as the marker's travel time.
                waveUIList.Add(waveUI);
                SecondTimer timer;
                Clock.Global.CreateTimer(out timer, true);
                waveUIElapsedTimeDic[waveUI] = timer;
                waveUISpawnTimeDic[waveUI] = evt.addtionalInfo;
                // Random-unit markers start with the flag set, so they never start the alarm
                // tooltip.
                checkWaveAlarmStartDic[waveUI] = !isNormal;
                waveUITypeDic[waveUI] = evt.evt;
            }
        }
    }
}
