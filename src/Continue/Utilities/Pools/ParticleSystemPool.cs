using System.Collections;
using UnityEngine;

namespace Continue.Utilities.Pools {
    /// <summary>
    /// An `instance pool` that consists of particle system GameObjects.
    /// </summary>
    [AddComponentMenu("Object Pools/Particle System Pool")]
    public sealed class ParticleSystemPool : Pool<ParticleSystem> {
        [Header("Particle System Options")]
        [Tooltip("How often to check (in seconds) if a spawned particle system instance is still emitting particles.")]
        [SerializeField] private float aliveCheckTimer = 1f;
        protected override void SpawnedInstance(ParticleSystem instance) {
            base.StartCoroutine(this.DespawnAfterFinished(instance));
        }

        /// <summary>
        /// Waits for a spawned pooled particle system instance to finish emitting particles, and then despawns it.
        /// </summary>
        /// <param name="instance">The spawned particle system instance.</param>
        private IEnumerator DespawnAfterFinished(ParticleSystem instance) {
            // Check if we're already finished emitting particles
            yield return new WaitForSeconds(this.aliveCheckTimer);
            // Keep checking if we're alive or not
            while (instance.IsAlive()) {
                // We're still alive, check again later
                yield return new WaitForSeconds(this.aliveCheckTimer);
            }
            // We're done, despawn us now
            this.Despawn(instance);
        }
    }
}
