/*
 * Scales the size and speed of every particle system here and in children by multiplier, scales
 * lifetime by the midpoint of multiplier and 1, then restarts each system.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        // a simple script to scale the size, speed and lifetime of a particle system
        public float multiplier = 1f;


        private void Start()
        {
            ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem system in systems)
            {
                var main = system.main;
                main.startSizeMultiplier *= multiplier;
                main.startSpeedMultiplier *= multiplier;
                // Lerp at 0.5 gives the midpoint, so a multiplier of 3 doubles lifetime.
                main.startLifetimeMultiplier *= Mathf.Lerp(multiplier, 1, 0.5f);
                system.Clear();
                system.Play();
            }
        }
    }
}
