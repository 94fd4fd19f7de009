/*
 * Tests pooled spawning through TransformPool, ParticleSystemPool and PoolManager, with each test
 * on a fresh engine world from EngineTest. The constructor builds an inactive holder whose child
 * is the prefab, carrying a Pooled counter component. Pool builds each pool on an inactive object,
 * sets every field and only then activates it, so the pool sees its settings from the start. Tests
 * advance time with Engine.Step and Engine.Run, then check activity, parenting, the two counters
 * and how instances are reused.
 */
using System.Linq;
using Continue.Utilities.Pools;
using UnityEngine;
using Xunit;

public class PoolTests : EngineTest
{
    /// <summary>
    /// Counts the spawn and despawn messages; the tests expect each Spawn to raise OnSpawned once
    /// and each Despawn to raise OnDespawned once on the instance.
    /// </summary>
    public sealed class Pooled : MonoBehaviour
    {
        public int spawned, despawned;
        private void OnSpawned() => spawned++;
        private void OnDespawned() => despawned++;
    }

    private readonly GameObject prefabs = new GameObject("Prefabs");
    private readonly Transform prefab;

    public PoolTests()
    {
        prefabs.SetActive(false);
        prefab = new GameObject("Thing").transform;
        prefab.SetParent(prefabs.transform);
        prefab.gameObject.AddComponent<Pooled>();
    }

    /// <summary>
    /// Defaults give a roomy pool of 100 with no reuse, one preloaded instance over one frame and
    /// no delay. The object name "Things" is the key PoolManager registers the pool under.
    /// </summary>
    private TransformPool Pool(int limit = 100, bool reuse = false, int preload = 1, int frames = 1, float delay = 0f)
    {
        var go = new GameObject("Things");
        go.SetActive(false);
        var pool = go.AddComponent<TransformPool>();
        pool.Prefab = prefab;
        pool.LimitSize = limit;
        pool.UseSpawnedIfLimitReached = reuse;
        pool.PreloadSize = preload;
        pool.PreloadFrames = frames;
        pool.PreloadDelay = delay;
        go.SetActive(true);
        return pool;
    }

    [Fact]
    public void ADespawnedInstanceIsSpawnedAgain()
    {
        var pool = Pool();
        // Runs one frame so the default preload has its chance to act before the first spawn.
        Engine.Step();
        var thing = pool.Spawn(new Vector3(1, 2, 3));
        Assert.True(thing.gameObject.activeSelf);
        Assert.Equal(new Vector3(1, 2, 3), thing.position);
        Assert.Null(thing.parent);
        Assert.Equal(1, thing.GetComponent<Pooled>().spawned);
        pool.Despawn(thing);
        Assert.False(thing.gameObject.activeSelf);
        // A despawned instance goes back under the pool's transform, while a spawned one has no
        // parent.
        Assert.Equal(pool.transform, thing.parent);
        Assert.Equal(1, thing.GetComponent<Pooled>().despawned);
        // Same instance back proves the free instance is reused rather than a new copy made.
        Assert.Same(thing, pool.Spawn());
    }

    [Fact]
    public void ATimedDespawnWaitsAndSkipsAnInstanceAlreadyBack()
    {
        // With no preload, both instances are made on demand.
        var pool = Pool(preload: 0);
        var first = pool.Spawn();
        var second = pool.Spawn();
        pool.Despawn(first, 1f);
        pool.Despawn(second, 1f);
        Engine.Run(0.9f);
        Assert.True(first.gameObject.activeSelf);
        // At 0.9 s the second instance is returned at once, while its 1 s timer is still pending.
        pool.Despawn(second);
        Engine.Run(0.2f);
        Assert.False(first.gameObject.activeSelf);
        // At 1.1 s the first timer has returned the first instance, and the second timer must skip
        // the instance already back. Three distinct spawns show neither instance was queued twice.
        Assert.Equal(3, new[] { pool.Spawn(), pool.Spawn(), pool.Spawn() }.Distinct().Count());
    }

    [Fact]
    public void DespawnAllReturnsEverySpawnedInstance()
    {
        var pool = Pool();
        var things = new[] { pool.Spawn(), pool.Spawn(), pool.Spawn() };
        pool.DespawnAll();
        Assert.All(things, t => Assert.False(pool.HasSpawnedInstance(t)));
        // After DespawnAll, the instances are free but still belong to the pool.
        Assert.All(things, t => Assert.True(pool.OwnsInstance(t)));
    }

    [Fact]
    public void AtTheLimitSpawningFailsOrReusesTheOldest()
    {
        var strict = Pool(limit: 2, preload: 0);
        strict.Spawn();
        strict.Spawn();
        // At the limit of 2 with no reuse, a third spawn returns null and prints a warning.
        Assert.Null(strict.Spawn());
        Assert.Contains(Printed, p => p.StartsWith("Warning: Unable to spawn"));
        var reusing = Pool(limit: 2, reuse: true, preload: 0);
        var oldest = reusing.Spawn();
        var newer = reusing.Spawn();
        // With reuse on, the third spawn takes the oldest spawned instance and the fourth the next
        // one. A counter of 2 shows that reuse sends the spawn message again.
        Assert.Same(oldest, reusing.Spawn());
        Assert.Same(newer, reusing.Spawn());
        Assert.Equal(2, oldest.GetComponent<Pooled>().spawned);
    }

    [Fact]
    public void PreloadingWaitsItsDelayAndSpreadsOverFrames()
    {
        var pool = Pool(preload: 4, frames: 2, delay: 0.5f);
        // At 0.45 s the 0.5 s delay has not passed, so nothing is preloaded yet.
        Engine.Run(0.45f);
        Assert.Equal(0, pool.transform.childCount);
        for (int frames = 0; frames < 10 && pool.transform.childCount == 0; frames++) Engine.Step();
        // Four instances over 2 frames means 2 per frame. The first batch appears within ten
        // frames of the delay ending, and the next frame adds the other 2.
        Assert.Equal(2, pool.transform.childCount);
        Engine.Step();
        Assert.Equal(4, pool.transform.childCount);
        Engine.Run(0.2f);
        // The count stays at 4 afterwards, so preloading stops at its size, and the preloaded
        // children are left inactive.
        Assert.Equal(4, pool.transform.childCount);
        Assert.All(new[] { pool.transform.GetChild(0), pool.transform.GetChild(3) }, t => Assert.False(t.gameObject.activeSelf));
    }

    [Fact]
    public void AParticleSystemIsDespawnedOnceItsParticlesAreGone()
    {
        var effect = new GameObject("Sparks").AddComponent<ParticleSystem>();
        effect.transform.SetParent(prefabs.transform);
        effect.startLifetime = 2.5f;
        var go = new GameObject("Effects");
        go.SetActive(false);
        // Built inactive and activated after the prefab is set, like the Pool helper.
        var pool = go.AddComponent<ParticleSystemPool>();
        pool.Prefab = effect;
        go.SetActive(true);
        var sparks = pool.Spawn();
        sparks.Emit(10);
        Engine.Run(2.9f);
        // The particles live 2.5 s, yet the instance is still active at 2.9 s. It is despawned by
        // 3.1 s, so the test allows up to about 0.6 s of lag after the last particle.
        Assert.True(sparks.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(sparks.gameObject.activeSelf);
    }

    [Fact]
    public void ThePoolManagerFindsPoolsByNameAndByInstance()
    {
        var pool = Pool();
        var thing = pool.Spawn();
        // Pools are found by their game object's name.
        Assert.Same(pool, PoolManager.Pools["Things"]);
        Assert.Same(pool, PoolManager.GetPoolForInstance(thing));
        Assert.Null(PoolManager.GetPoolForInstance(prefab));
        PoolManager.DespawnInstance(thing);
        Assert.False(thing.gameObject.activeSelf);
        // Ownership survives the despawn that PoolManager routes to the owning pool.
        Assert.Same(pool, PoolManager.GetPoolForInstance(thing));
        pool.gameObject.SetActive(false);
        // Deactivating the pool's object removes it from the registry.
        Assert.False(PoolManager.Pools.ContainsKey("Things"));
    }
}
