/*
 * Keeps a set of pooled sound effect objects, each a prefab instance with an AudioSource parented
 * under the pool. Start creates poolsize elements, pushing each onto a stack of free ones and
 * recording it in children. Play pops a free element, grows the pool when inflatable, or hands
 * back a shared dummy when empty. Each element receives this pool in its Play call and comes back
 * through Push. Because children holds every element created, mute and pause reach free and
 * playing ones alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.QuaneRio;
using Assets.QuaneRio.Extensions;
using GameAnalyticsSDK;
using UnityEngine;

namespace Assets.Game.Sounds
{
    /// <summary>
    /// Returned when a non-inflatable pool is empty, so callers can still call Stop or
    /// SetWorldPosition on the result; it does nothing.
    /// </summary>
    class DummySpawnableSoundEffect
        : ISpawnableSoundEffect
    {
        public static readonly DummySpawnableSoundEffect Instance = new DummySpawnableSoundEffect();

        public DummySpawnableSoundEffect()
        {
        }

        public bool Play(AudioClip clip, SpawnableSoundEffectPool pool)
        {
            return false;
        }

        public void Stop()
        {
            
        }

        public void SetWorldPosition(Vector3 pos)
        {
            
        }
    }

    public class SpawnableSoundEffectPool : MonoBehaviour
        , IPausable
        , IMutable
    {
        [SerializeField] GameObject prefab;
        [SerializeField] bool       inflatable;
        [SerializeField] bool       isLoop;
        public GameObject           Prefab { get { return prefab; } set { this.prefab = value; } }

        [System.Serializable]
        class SpawnableSoundEffectStack : MyStack<SpawnableSoundEffect>
        {
            public SpawnableSoundEffectStack(int size, bool inflatable) : base(size, inflatable)
            {
            }
        }

        [SerializeField]
        SpawnableSoundEffectStack pool;
        [SerializeField]
        int poolsize=4;

        List<SpawnableSoundEffect> children= new List<SpawnableSoundEffect>();

        /// <summary>
        /// Used on creation and on return, so an element that comes back sits at the pool's
        /// position again.
        /// </summary>
        void SetHierarchyAsDefault(Transform tr)
        {
            tr.SetParent(this.transform);
            tr.localPosition = Vector3.zero;
        }

        void Start()
        {
            pool = new SpawnableSoundEffectStack(poolsize, inflatable);
            for(var i=0; i<poolsize; ++i) {
                var se = CreateElement(i);
                pool.Push(se);
                children.Add(se);
            }
        }

        /// <summary>
        /// The index only feeds the one-based name, so index 3 gives the prefab name plus _4.
        /// isLoop is applied to each source here.
        /// </summary>
        SpawnableSoundEffect CreateElement(int idx)
        {
            var go   = (GameObject)Instantiate(prefab);
            go.name  = string.Format("{0}_{1}", this.prefab.name, idx + 1);
            SetHierarchyAsDefault(go.transform);

            var se   = go.GetComponent<SpawnableSoundEffect>();
            var src  = se.MustGetComponent<AudioSource>();
            src.loop = this.isLoop;

            return se;
        }

        /// <summary>
        /// Destroys every element created, skipping any already destroyed.
        /// </summary>
        void OnDestroy()
        {
            foreach (var item in children)
            {
                if(item == null) { continue; }
                
                try {
                    UnityEngine.Object.Destroy(item.gameObject);
                }
                catch (MissingReferenceException e) {
                    //noop
                }
            }
        }

        /// <summary>
        /// Returns null for a null clip, so callers must check. If the stack is empty, an
        /// inflatable pool creates an element named after children.Count, pushes it and pops it
        /// straight back. Otherwise the dummy is returned and nothing sounds.
        /// </summary>
        public ISpawnableSoundEffect Play(AudioClip clip)
        {
            if (clip == null) {
                Debug.LogError("null audio clip?");
                return null;
            }

            ISpawnableSoundEffect soundeffect= null;
            if (pool.Count == 0) {
                if (inflatable) {
                    var newone = CreateElement(children.Count);
                    pool.Push(newone);
                    children.Add(newone);

                    soundeffect = pool.Pop();
                } else {
                    Debug.LogFormat("sound effect not remain in pool, {0}", this.name);
                    soundeffect = DummySpawnableSoundEffect.Instance;
                }
            }
            else {
                soundeffect = pool.Pop();
            }

            soundeffect.Play(clip, pool: this);
            return soundeffect;
        }

        /// <summary>
        /// The position is set after Play has started the element.
        /// </summary>
        public ISpawnableSoundEffect PlayAt(AudioClip clip, Vector3 worldPos)
        {
            var soundeffect = Play(clip);
            if (soundeffect != null) {
                soundeffect.SetWorldPosition(worldPos);
            }
            return soundeffect;
        }

        /// <summary>
        /// The element is reparented first. If the stack throws StackOverflowException, the names
        /// of the stacked elements are sent to GameAnalytics and Crashlytics, and false is returned
        /// instead of an exception. A Java error from Crashlytics is only logged.
        /// </summary>
        internal bool Push(SpawnableSoundEffect se)
        {
            SetHierarchyAsDefault(se.transform);
            try {
                pool.Push(se);
                return true;
            }
            catch (System.StackOverflowException e) {
                var sb = new StringBuilder();
                sb.Append("spawanable sound effect pool - stack overflow!");
                sb.AppendFormat(", se_name={0}", se.name);
                for(var i=0; i<this.pool.Count; ++i) {
                    sb.AppendFormat(", [idx={0} name={1}]", i, pool[i].name);
                }
                var text = sb.ToString();
                GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, text);

                try {
                    Fabric.Crashlytics.Crashlytics.Log(text);            
                }
                catch(AndroidJavaException ae) {
                    Debug.LogWarning(ae.Message);
                    Debug.LogWarning(ae.StackTrace);
                }

                return false;
            }
        }

        /// <summary>
        /// True for an inflatable pool even with no free element, since Play can grow it.
        /// </summary>
        public bool Available {
            get
            {
                if(inflatable) {
                    return true;
                }
                return pool.Count > 0;
            }
        }

        /// <summary>
        /// Write-only; sets mute on every tracked element's AudioSource.
        /// </summary>
        public bool Mute {
            set {
                // apply
                var muteFunc = new MuteFunctor(value);
                ApplyToChildren(muteFunc.Apply);
            }
        }

        class MuteFunctor
        {
            bool b;
            public MuteFunctor(bool b)
            {
                this.b = b;
            }

            public void Apply(AudioSource source)
            {
                source.mute= b;
            }
        }

        public void Pause()
        {
            ApplyToChildren(PauseFunctor.Instance.Apply);
        }

        public void UnPause()
        {
            ApplyToChildren(UnPauseFunctor.Instance.Apply);
        }

        delegate void ApplyToAudioSource(AudioSource source);

        /// <summary>
        /// Skips destroyed elements and any without an AudioSource.
        /// </summary>
        void ApplyToChildren(ApplyToAudioSource func)
        {
            for(var i=0; i < this.children.Count; ++i) {
                var item = this.children[i];
                if(item == null) { continue; }
                var audio = item.GetComponent<AudioSource>();
                if(audio != null) {
                    func(audio);
                }
            }
        }

        /// <summary>
        /// Stateless shared instances supply the delegates; MuteFunctor instead carries its flag.
        /// </summary>
        class PauseFunctor
        {
            public static readonly PauseFunctor Instance= new PauseFunctor();
            public void Apply(AudioSource source)
            {
                source.Pause();
            }
        }

        class UnPauseFunctor
        {
            public static readonly UnPauseFunctor Instance= new UnPauseFunctor();
            public void Apply(AudioSource source)
            {
                source.UnPause();
            }
        }
    }
}
