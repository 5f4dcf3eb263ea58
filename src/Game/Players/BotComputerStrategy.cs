/*
 * Runs a computer opponent from stage data. On each fixed tick it announces upcoming waves through
 * system events and spawns three kinds of waves: a random unit list built once the wave bar is
 * ready, the stage's special waves and its boss waves. Each kind has its own SecondTimer, which is
 * reset when a wave of that kind spawns, so each wave delay counts from the previous wave of the
 * same kind. Spawning runs in coroutines started on the owning player, and they all share the
 * spawn-point busy flags. OnGameStart must run before Update, because it loads the stage and
 * creates the timers.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Game.Arena;
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Entities;
using Assets.Game.Main;
using Assets.Game.Stages;
using Assets.QuaneRio.Heartbeat;
using Assets.QuaneRio;
using UnityEngine;

namespace Assets.Game.Players
{

 public class BotComputerStrategy : IComputerStrategy
    {
        Transform towerTransform;
        StageModel stageinfo;
        SecondTimer unitSpawnTimer;
        /// <summary>
        /// Index of the next random wave to spawn. It only grows.
        /// </summary>
        int randomSpawnWaveCount;
        /// <summary>
        /// Random waves in spawn order, appended by InitializeRandomUnitSpawns. Each delay is in
        /// milliseconds after the previous random wave.
        /// </summary>
        public List<SpawnWave> randomSpawnList = new List<SpawnWave>();
        private List<Entity> caches = new List<Entity>();

        int specialSpawnWaveCount;
        SecondTimer specialSpawnTimer;

        int bossWaveCount;
        SecondTimer bossWaveTimer;

        AbstractPlayer opponentPlayer;

        Transform[] spawnPoints;
        ComputerPlayer player;
        /// <summary>
        /// Lead time for announcements: a wave is announced once the match clock is within 60 000
        /// ms of its cumulative delay.
        /// </summary>
        int spawnComingTimeInMilliSeconds = 60 * 1000;

        /// <summary>
        /// Running sum of wave delays, reset to zero before each announcement loop in Update.
        /// </summary>
        float waveSpawnAccumulatedTime = 0f;

        /// <summary>
        /// Flags for each wave index that mark a random or special wave as already announced, so
        /// each announcement is sent only once.
        /// </summary>
        TinyDictionary<int, bool> randomSpawnCheckDic = new TinyDictionary<int, bool>();
        TinyDictionary<int, bool> specialSpawnCheckDic = new TinyDictionary<int, bool>();

        public BotComputerStrategy(ComputerPlayer player)
        {
            this.player = player;
            var spawnGroup = SpawnRegionGroup.Find(player.Team);
            Debug.Assert(spawnGroup != null, "Cannot find spawn group");
            // Spawn points come from the spawn region group of the player's team and are fetched
            // once.
            spawnPoints = spawnGroup.GetTroopPoints();
        }
        private WorldModel TheWorld
        {
            get
            {
                return WorldModel.Instance;
            }
        }
        public void Update(float dt)
        {
            // Nothing is announced or spawned unless combat is running.
            if (TheWorld.CombatPhase != CombatPhase.Running)
            {
                return;
            }
            // Debug keys: M places one level 1 minion troop and N casts the demo spell.
            if (Input.GetKeyDown(KeyCode.M))
            {
                player.StartCoroutine(PlaceTroop(EntityType.TroopOpponentMinion02, 1));
            }
            if (Input.GetKeyDown(KeyCode.N))
            {
                CastSpellDemo(EntityType.Spell02, 1);
            }

            waveSpawnAccumulatedTime = 0f;
            //game Time calculation
            float currentTimeInSecond = unitSpawnTimer.Elapsed * 1000;

            // Announces each random wave once, using the sum of delays up to it. Example: delays
            // 30000 and 45000 give sums 30000 and 75000. The first wave is announced at once, the
            // second when the match clock passes 15 s, and that event carries 75 seconds.
            for (int i = 0; i < randomSpawnList.Count; i++)
            {
                waveSpawnAccumulatedTime += randomSpawnList[i].delay;
                if (!randomSpawnCheckDic[i] &&
                   MainController.Instance.Timer.Elapsed * 1000 > waveSpawnAccumulatedTime - spawnComingTimeInMilliSeconds)
                {
                    randomSpawnCheckDic[i] = true;
                    var evt = new SystemEvent()
                    {
                        evt = SystemEventType.Combat_RandomUnitWillCome,
                        addtionalInfo = waveSpawnAccumulatedTime / 1000f, // seconds
                    };
                    SystemEventDispatcher.Instance.Dispatch(evt);
                }
            }
            // Spawns at most one random wave per tick. Every member is placed, then the index
            // advances and the timer restarts, so the next wave's delay counts from now.
            if (randomSpawnWaveCount < randomSpawnList.Count &&
                currentTimeInSecond > randomSpawnList[randomSpawnWaveCount].delay)
            {


                List<SpawnGroup> tempList = randomSpawnList[randomSpawnWaveCount].members;
                for (int i = 0; i < tempList.Count; i++)
                {
                    SpawnGroup temp = tempList[i];
                    player.StartCoroutine(PlaceTroop(temp.entity, temp.level));
                }

                randomSpawnWaveCount++;
                unitSpawnTimer.Reset(true);
            }

            waveSpawnAccumulatedTime = 0;

            //game Time calculation
            float normalTimeInSecond = specialSpawnTimer.Elapsed * 1000;
            // Uses the same announcement scheme for the stage's special waves, except that the
            // event type depends on whether the wave holds a boss.
            for (int i = 0; i < stageinfo.specialSpawnList.Count; i++)
            {
                waveSpawnAccumulatedTime += stageinfo.specialSpawnList[i].delay;
                if (!specialSpawnCheckDic[i] &&
                   MainController.Instance.Timer.Elapsed * 1000 > waveSpawnAccumulatedTime - spawnComingTimeInMilliSeconds)
                {
                    bool badge = false;
                    // The scan stops at the first boss member. Badge therefore ends true if any
                    // member is one of the six boss types, and false otherwise, including for a
                    // wave with no members.
                    for (int j = 0; j < stageinfo.specialSpawnList[i].members.Count; j++)
                    {
                        SpawnGroup temp = stageinfo.specialSpawnList[i].members[j];
                        switch (temp.entity)
                        {
                            case EntityType.TroopOpponentBoss01:
                            case EntityType.TroopOpponentBoss02:
                            case EntityType.TroopOpponentBoss03:
                            case EntityType.TroopOpponentBoss04:
                            case EntityType.TroopOpponentBossReal01:
                            case EntityType.TroopOpponentBossReal02:
                                badge = true;
                                break;
                            default:
                                badge = false;
                                break;
                        }
                        //if it has boss unit, break it manually and set special wave.
                        if (badge)
                        {
                            break;
                        }
                    }

                    specialSpawnCheckDic[i] = true;
                    if (badge)
                    {
                        var evt = new SystemEvent()
                        {
                            evt = SystemEventType.Combat_BossWaveWillCome,
                            addtionalInfo = waveSpawnAccumulatedTime / 1000f, // seconds
                        };
                        SystemEventDispatcher.Instance.Dispatch(evt);
                    }
                    else
                    {
                        var evt = new SystemEvent()
                        {
                            evt = SystemEventType.Combat_NormalWaveWillCome,
                            addtionalInfo = waveSpawnAccumulatedTime / 1000f, // seconds
                        };
                        SystemEventDispatcher.Instance.Dispatch(evt);
                    }


                }
            }


            // The post-increment passes the current wave index to SpecialSpawn and then moves on
            // to the next wave, whose members the coroutine places over time.
            if(specialSpawnWaveCount < stageinfo.specialSpawnList.Count && normalTimeInSecond > stageinfo.specialSpawnList[specialSpawnWaveCount].delay)
            {

                player.StartCoroutine(SpecialSpawn(specialSpawnWaveCount++));

                specialSpawnTimer.Reset(true);

            }

            //GameTime
            float bossTimeInSecond = bossWaveTimer.Elapsed * 1000;
            // A boss wave starts when its delay has passed on the boss timer, or when the main
            // Bravo tower's normalized health falls below the wave's hpCond. For example, with
            // hpCond 0.5 a tower at 0.4 starts it early. At most one boss wave starts per tick.
            if (bossWaveCount < stageinfo.bossWave.Count)
            {
                if ((bossTimeInSecond > stageinfo.bossWave[bossWaveCount].delay) || (TheWorld.KnownCache.TowerMainBravo.Health.NormalizedValue < stageinfo.bossWave[bossWaveCount].hpCond))
                {
                    player.StartCoroutine(BossSpawn(bossWaveCount++));
                    
                    bossWaveTimer.Reset(true);

                }
            }

        }

        private IEnumerator PlaceTroop(EntityType unittype, int lv, bool boss = false)
        {
            // Busy flags are created on first use, one per spawn point, all free.
            if (spawnBusy == null)
            {
                spawnBusy = new List<bool>(spawnPoints.Length);
                for (int i = 0; i < spawnPoints.Length; i++)
                {
                    spawnBusy.Add(false);
                }
            }

            // While every point is busy, waits in 2-second steps until one frees up.
            while (!spawnBusy.Contains(false))
                yield return new WaitForSeconds(2f);

            int spawnNum = -1;
            // Tries up to ten random points and keeps the first free one. If the last try is still
            // busy, the pick is dropped.
            for (int i = 0; i < 10; i++)
            {
                spawnNum = Random.Range(0, spawnPoints.Length);
                if (spawnBusy[spawnNum] == false)
                {
                    break;
                }
            }
            if (spawnNum != -1 && spawnBusy[spawnNum])
            {
                spawnNum = -1;
            }

            // Boss troops always use the first spawn point, whatever its flag.
            if (boss)
            {
                spawnNum = 0;
            }

            // Falls back to the lowest-index free point when the random picks failed.
            if (spawnNum == -1)
            {
                spawnNum = spawnBusy.IndexOf(false);
            }

            if (spawnNum == -1)
            {
                yield break;
            }

            // The point stays marked busy for one second after placing, so other PlaceTroop
            // coroutines pick other points or wait.
            spawnBusy[spawnNum] = true;
            Vector3 spawnPos = spawnPoints[spawnNum].transform.position;

            // Only the x and z of the point are used.
            player.PlaceTroopImmediate(unittype, spawnPos.x, spawnPos.z, lv);
            yield return new WaitForSeconds(1f);

            spawnBusy[spawnNum] = false;
            yield break;
        }
        private void CastSpellDemo(EntityType unittype, int lv)
        {
            // Casts at a fixed spot, x 0 and z 3.
            float x = 0f;
            float z = 3f;
            player.CastSpellImmediate(unittype, x, z, 0f, lv);
        }

        #region spawn logic

        /// <summary>
        /// Shared by every PlaceTroop coroutine. True means the matching spawn point was used
        /// within the last second.
        /// </summary>
        List<bool> spawnBusy;

        /// <summary>
        /// Places each member's count copies in order, waiting the member's delay in seconds after
        /// each one. A repeating wave then waits the wave delay, converted from milliseconds, and
        /// starts over, without end while repeat is set.
        /// </summary>
        IEnumerator SpecialSpawn(int waveCount)
        {
            int numSpawn = stageinfo.specialSpawnList[waveCount].members.Count;

            bool isRepeat = stageinfo.specialSpawnList[waveCount].repeat;

            do
            {
                for (int i = 0; i < numSpawn; i++)
                {
                    for (int j = 0; j < stageinfo.specialSpawnList[waveCount].members[i].count; j++)
                    {
                        player.StartCoroutine(PlaceTroop(stageinfo.specialSpawnList[waveCount].members[i].entity, stageinfo.specialSpawnList[waveCount].members[i].level));
                        yield return new WaitForSeconds(stageinfo.specialSpawnList[waveCount].members[i].delay);
                    }
                }

                if (isRepeat)
                {
                    //millisec to seconds
                    yield return new WaitForSeconds((stageinfo.specialSpawnList[waveCount].delay / 1000f));
                }
            } while (isRepeat);

            yield break;
        }
        /// <summary>
        /// Works like SpecialSpawn for a boss wave, without repeating. It passes the boss flag, so
        /// every troop spawns at the first point.
        /// </summary>
        IEnumerator BossSpawn(int waveCount)
        {
            int numSpawn = stageinfo.bossWave[waveCount].members.Count;

            for (int i = 0; i < numSpawn; i++)
            {
                for (int j = 0; j < stageinfo.bossWave[waveCount].members[i].count; j++)
                {
                    player.StartCoroutine(PlaceTroop(stageinfo.bossWave[waveCount].members[i].entity, stageinfo.bossWave[waveCount].members[i].level, true));
                    yield return new WaitForSeconds(stageinfo.bossWave[waveCount].members[i].delay);
                }
            }
            yield break;
        }


        #endregion

        /// <summary>
        /// Loads the current stage and creates the three wave timers before subscribing to system
        /// events. Update reads both.
        /// </summary>
        public void OnGameStart()
        {
            stageinfo = LaunchableStageRegistry.Current.Stage;
            var TheWorld = WorldModel.Instance;
            var tow = TheWorld.KnownCache.GetTower(Team.Bravo);
            towerTransform = tow.transform;
            opponentPlayer = StandalonePlayer.Instance;
            Clock.Global.CreateTimer(out unitSpawnTimer, true);
            Clock.Global.CreateTimer(out specialSpawnTimer, true);
            Clock.Global.CreateTimer(out bossWaveTimer, true);

            // Clears only the special announcement flags. Random spawn state is left as it is.
            specialSpawnCheckDic.Clear();
            waveSpawnAccumulatedTime = 0f;
            // event registration
            SystemEventDispatcher.Instance.OnSystemEvent += OnSystemEvent;
        }

        public void OnGameFinish()
        {
            // event deregistration
            SystemEventDispatcher.Instance.OnSystemEvent -= OnSystemEvent;
        }

        void OnSystemEvent(SystemEvent evt)
        {
            // The random wave list is built only when the wave bar reports ready.
            if (evt.evt == SystemEventType.Combat_WaveBarReady)
            {
                InitializeRandomUnitSpawns();
            }
        }

        /// <summary>
        /// Plans about 15 minutes of random waves ahead by stepping simulated time forward by
        /// Time.maximumDeltaTime in milliseconds. Each time the simulated clock passes the trigger,
        /// it appends a wave holding one weighted-random unit, whose delay is the cooldown that led
        /// to this trigger. It then draws the next cooldown and adds it to the trigger, so the
        /// delays add up to the trigger times.
        /// </summary>
        void InitializeRandomUnitSpawns()
        {
            // The bounds are divided by 1000 with integer division, and Random.Range on ints
            // excludes the maximum, so cooldowns are whole seconds. For example, min 5000 and max
            // 8000 give 5000, 6000 or 7000 ms.
            int nextUnitSpawnCooltime = Random.Range(stageinfo.TheUnitSpawnCooltimeMin / 1000, stageinfo.TheUnitSpawnCooltimeMax / 1000);
            nextUnitSpawnCooltime *= 1000;

            float elapsedTime = 0f;
            // 총 15분, 시간은 ms 단위
            float totalGameTime = 900000.0f;
            int bossTriggerTime = nextUnitSpawnCooltime;
            while (elapsedTime < totalGameTime)
            {
                if (elapsedTime > bossTriggerTime)
                {
                    float sum = 0f;
                    foreach (var spawn in stageinfo.spawnList)
                    {
                        sum += spawn.ratio;
                    }
                    // Weighted pick: with ratios 1 and 3 the sum is 4. A roll of 2.5 minus 1
                    // leaves 1.5, and minus 3 drops below zero, so the second entry wins.
                    float rnd = Random.Range(0f, sum);
                    for (int i = 0; i < stageinfo.spawnList.Length; i++)
                    {
                        rnd -= stageinfo.spawnList[i].ratio;
                        if (rnd <= 0f)
                        {
                            var unitSpawnData = new SpawnWave();
                            var unitSpawnGroup = new SpawnGroup();

                            unitSpawnData.delay = nextUnitSpawnCooltime;
                            unitSpawnGroup.entity = stageinfo.spawnList[i].entity;
                            unitSpawnGroup.level = stageinfo.spawnList[i].level;
                            unitSpawnData.members.Add(unitSpawnGroup);

                            randomSpawnList.Add(unitSpawnData);
                            break;
                        }
                    }

                    nextUnitSpawnCooltime = Random.Range(stageinfo.TheUnitSpawnCooltimeMin / 1000, stageinfo.TheUnitSpawnCooltimeMax / 1000);
                    nextUnitSpawnCooltime *= 1000;

                    //다음소환 시간을 더함으로서 다시 다음의 트리거타임을 맞춰줌.
                    bossTriggerTime += nextUnitSpawnCooltime;
                }

                elapsedTime += (1000f * Time.maximumDeltaTime);
            }
        }
    }
}
