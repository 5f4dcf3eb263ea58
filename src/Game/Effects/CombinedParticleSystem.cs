/*
 * Treats every ParticleSystem on an object and its children as one: play, stop, stepping and state
 * queries each apply to every member. A null array or null object becomes an empty set, so no
 * method meets a null array. On an empty set Play, Stop and Simulate do nothing, IsStopped and
 * IsPlaying both return true, and ParticleCount is 0.
 */
using UnityEngine;

namespace Assets.Game.Effects
{
    public class CombinedParticleSystem
    {
        /// <summary>
        /// One shared empty array stands for every empty group, so empty groups allocate nothing.
        /// </summary>
        static readonly ParticleSystem[] EmptyParticleSystems = new ParticleSystem[0];
        [SerializeField] ParticleSystem[] pss;

        public CombinedParticleSystem(ParticleSystem[] pss)
        {
            this.pss = pss;
            if (pss == null)
            {
                this.pss = EmptyParticleSystems;
            }
        }

        public int Count { get { return pss.Length; } }

        public static CombinedParticleSystem FromGameObject(GameObject obj)
        {
            ParticleSystem[] pss = null;
            if (obj == null)
            {
                pss = EmptyParticleSystems;
            }
            else
            {
                // GetComponentsInChildren also includes components on obj itself, not only on its
                // children.
                pss = obj.GetComponentsInChildren<ParticleSystem>();
            }

            return new CombinedParticleSystem(pss);
        }

        public void Play()
        {
            foreach (var ps in pss)
            {
                ps.Play();
            }
        }

        public void Stop()
        {
            foreach (var ps in pss)
            {
                ps.Stop();
            }
        }

        public void Simulate()
        {
            foreach(var ps in pss)
            {
                // Uses unscaled frame time, so stepping advances even while Time.timeScale is 0.
                ps.Simulate(Time.unscaledDeltaTime);
            }
        }

        public bool IsStopped
        {
            get
            {
                // True only when every member has stopped; one running system makes the whole
                // group count as running.
                foreach (var ps in pss)
                {
                    if (ps.isStopped == false)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool IsPlaying
        {
            get
            {
                // True only when every member is playing, so with a mix of playing and stopped
                // systems both IsPlaying and IsStopped are false.
                foreach (var ps in pss)
                {
                    if (ps.isPlaying == false)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public int ParticleCount
        {
            get
            {
                // Live particles summed over all members, e.g. systems holding 3, 0 and 5
                // particles give 8.
                var sum = 0;
                foreach (var ps in pss)
                {
                    sum += ps.particleCount;
                }
                return sum;
            }
        }
    }
}
