/*
 * Holds the object at a fixed height above a saved point while jittering it randomly, and destroys
 * itself once its particles have been started or stopped and have all died out. While enabled, two
 * coroutines run: one picks a new jitter every shakeDuration seconds, the other applies the
 * position and checks for completion every frame. Until SaveOriginSnapshot is called, origin is
 * the zero vector, so the fog sits above the world origin.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using System.Collections;
using System;

namespace Assets.Game.Effects
{
    public class BuildFogEffect : BaseBehaviour
    {
        Transform tr;
        CombinedParticleSystem particlesys;
        /// <summary>
        /// Set by Play or Stop; until then Tick never destroys the object, so a fog that has not
        /// been started is not removed just because it has no particles.
        /// </summary>
        [SerializeField, ShowOnly]
        bool stateModified;
        Coroutine shakeCoroutine;
        Coroutine tickCoroutine;

        /// <summary>
        /// World Y used in place of the origin's own Y.
        /// </summary>
        public float offset = 0.2f;

        [BetterV3]
        public Vector3 shakeOffset = Vector3.one;
        Vector3 origin;
        /// <summary>
        /// Latest random jitter; Tick adds it every frame, so the object jumps to a new point once
        /// per shake period rather than moving smoothly.
        /// </summary>
        Vector3 shakeDiff;
        readonly System.Random rand = new System.Random();

        [SerializeField]
        float shakeDuration = 0.2f;

        void Awake()
        {
            tr = GetComponent<Transform>();
            particlesys = CombinedParticleSystem.FromGameObject(gameObject);
        }

        void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginUpdatePosition());
            shakeCoroutine = StartCoroutine(BeginShake());
        }

        void OnDisable()
        {
            StopCoroutine(tickCoroutine);
            StopCoroutine(shakeCoroutine);
        }

        IEnumerator BeginUpdatePosition()
        {
            while(true)
            {
                Tick();
                yield return null;
            }
        }

        IEnumerator BeginShake()
        {
            while(true)
            {
                shakeDiff = GenerateShakeDiff();
                yield return new WaitForSeconds(shakeDuration);
            }
        }

        float GenerateFloat()
        {
            // Returns a value in [-0.5, 0.5), centred on zero.
            return (float)rand.NextDouble() - 0.5f;
        }
        
        Vector3 GenerateShakeDiff()
        {
            // Each axis gets a value in [-0.5, 0.5) times its shakeOffset component, e.g.
            // shakeOffset.x = 0.4 gives a shift between -0.2 and 0.2; an axis set to 0 draws no
            // random number.
            var shakeX = shakeOffset.x != 0f ? GenerateFloat() * shakeOffset.x : 0f;
            var shakeY = shakeOffset.y != 0f ? GenerateFloat() * shakeOffset.y : 0f;
            var shakeZ = shakeOffset.z != 0f ? GenerateFloat() * shakeOffset.z : 0f;

            var shakeD = new Vector3(shakeX, shakeY, shakeZ);
            return shakeD;
        }

        void TickShake()
        {
        }

        void Tick()
        {
            // The origin's Y is replaced by offset, e.g. origin (3, 1, 5) with offset 0.2 becomes
            // (3, 0.2, 5) before the jitter is added.
            var originWithOffset = new Vector3(origin.x, offset, origin.z);
            tr.position = originWithOffset + shakeDiff;
            
            // IsPlaying is true only while every child system plays and ParticleCount sums over
            // all of them, so removal waits until at least one system has stopped and no particle
            // is left anywhere.
            if(stateModified && !particlesys.IsPlaying && particlesys.ParticleCount == 0)
            {
                DestroyImmediate(gameObject);
            }
        }

        public void SaveOriginSnapshot()
        {
            // Takes the current world position, so it should be called once the object has been
            // placed.
            origin = transform.position;
        }

        [Show]
        public void Play()
        {
            particlesys.Play();
            stateModified = true;
        }

        [Show]
        public void Stop()
        {
            stateModified = true;
            particlesys.Stop();
        }
    }
}
