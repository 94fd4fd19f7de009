using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Continue.Utilities.Pools {
    /// <summary>
    /// A type of `object pool` that features methods for spawning and despawning an instanced prefab (of type T) with
    /// customizable spawn limits and customizable pre-loading options.
    /// 
    /// For extended `object pool` behavior, consider inheriting from the `Pool` class instead and overriding the
    /// `SpawnedInstance()` and `DespawnedInstance()` methods.
    /// </summary>
    public abstract class Pool<T> : MonoBehaviour, IPool where T : Component {
        [Header("Pool Setup")]
        [SerializeField]
        [Tooltip("The prefab that should be pooled.")]
        private T prefab;

        [SerializeField]
        [Tooltip(
            "The maximum number of instances that this pool will create. Setting this to 0 will turn off the limiter.")]
        private int limitSize = 100;

        [SerializeField]
        [Tooltip("Whether or not to reuse instances that are spawned if the pool runs out of despawned instances.")]
        private bool useSpawnedIfLimitReached;

        [Header("Preloading")]
        [SerializeField]
        [Tooltip("The number of prefabs to preload at run-time.")]
        private int preloadSize = 1;

        [SerializeField]
        [Tooltip("The number of frames to split the preloading operation over.")]
        private int preloadFrames = 1;

        [SerializeField]
        [Tooltip("The amount of time (in seconds) to delay the preloading operation.")]
        private float preloadDelay = 0f;

        private Queue<T> pooledInstances;
        private List<T> spawnedInstances;
        private HashSet<T> allInstances;

        #region Properties

        /// <summary>
        /// Implements `IPool.Prefab`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use `Pool<T>.Prefab` instead.
        /// </summary>
        Component IPool.Prefab {
            get { return this.Prefab; }
            set { this.Prefab = (T)value; }
        }

        /// <summary>
        /// Implements `IPool.PreloadSize`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use
        /// `Pool<T>.PreloadSize` instead.
        /// </summary>
        int IPool.PreloadSize {
            get { return this.PreloadSize; }
            set { this.PreloadSize = value; }
        }

        /// <summary>
        /// Implements `IPool.PreloadFrames`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use
        /// `Pool<T>.PreloadFrames` instead.
        /// </summary>
        int IPool.PreloadFrames {
            get { return this.PreloadFrames; }
            set { this.PreloadFrames = value; }
        }

        /// <summary>
        /// Implements `IPool.PreloadDelay`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use
        /// `Pool<T>.PreloadDelay` instead.
        /// </summary>
        float IPool.PreloadDelay {
            get { return this.PreloadDelay; }
            set { this.PreloadDelay = value; }
        }

        /// <summary>
        /// Implements `IPool.LimitSize`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use `Pool<T>.LimitSize`
        /// instead.
        /// </summary>
        int IPool.LimitSize {
            get { return this.LimitSize; }
            set { this.LimitSize = value; }
        }

        /// <summary>
        /// Implements `IPool.UseSpawnedIfLimitReached`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use
        /// `Pool<T>.UseSpawnedIfLimitReached` instead.
        /// </summary>
        bool IPool.UseSpawnedIfLimitReached {
            get { return this.UseSpawnedIfLimitReached; }
            set { this.UseSpawnedIfLimitReached = value; }
        }
        
        /// <summary>
        /// Gets or sets the prefabricated instance that is pooled to create instances.
        /// 
        /// Note: Only change this via scripting if you know what you're doing! `We strongly recommend` that you use
        /// object pools independently of each other so you can dynamically change the prefab that would have been
        /// pooled/spawned.
        /// </summary>
        /// <value>The prefabricated instance that is pooled to create (instantiate) instances.</value>
        public T Prefab {
            get { return this.prefab; }
            set { this.prefab = value; }
        }

        /// <summary>
        /// The number of prefabs to preload during the start-up of the game.
        /// </summary>
        public int PreloadSize {
            get { return this.preloadSize; }
            set { this.preloadSize = Mathf.Clamp(value, 0, int.MaxValue); }
        }

        /// <summary>
        /// The number of frames to split the preloading of pooled instances over.
        /// </summary>
        public int PreloadFrames {
            get { return this.preloadFrames; }
            set { this.preloadFrames = Mathf.Clamp(value, 1, int.MaxValue); }
        }

        /// <summary>
        /// The amount of time (in seconds) to delay the preloading operation after the pool is created.
        /// </summary>
        public float PreloadDelay {
            get { return this.preloadDelay; }
            set { this.preloadDelay = Mathf.Clamp(value, 0f, float.MaxValue); }
        }

        /// <summary>
        /// The maximum number of instances that this pool will spawn before either returning `null` or reusing an
        /// already existing (i.e. spawned) instance.
        /// 
        /// This is useful for preventing runaway pool sizes. It does not mean the pool will spawn that number each
        /// time. Rather, it just means that spawned instances will be rationed based off what it has available. This
        /// helps to prevent runaway pool sizes. Setting the limit to a value less than 1 will turn off the limiter.
        /// </summary>
        public int LimitSize {
            get { return this.limitSize; }
            set { this.limitSize = Mathf.Clamp(value, 0, int.MaxValue); }
        }

        /// <summary>
        /// Whether or not to use an already spawned instance of this pool if the limit is reached. Only takes effect
        /// if the limit size is greater than 0.
        /// </summary>
        public bool UseSpawnedIfLimitReached {
            get { return this.useSpawnedIfLimitReached; }
            set { this.useSpawnedIfLimitReached = value; }
        }

        #endregion

        #region Spawn Methods

        /// <summary>
        /// Implements `IPool.Spawn()`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use `Pool<T>.Spawn()`
        /// instead.
        /// </summary>
        Component IPool.Spawn(Vector3 position, Quaternion rotation, Transform parent) {
            return this.Spawn(position, rotation, parent);
        }

        /// <summary>
        /// Implements `IPool.Spawn()`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use `Pool<T>.Spawn()`
        /// instead.
        /// </summary>
        Component IPool.Spawn(Vector3 position, Quaternion rotation) {
            return this.Spawn(position, rotation);
        }

        /// <summary>
        /// Implements `IPool.Spawn()`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use `Pool<T>.Spawn()`
        /// instead.
        /// </summary>
        Component IPool.Spawn(Vector3 position) {
            return this.Spawn(position);
        }

        /// <summary>
        /// Implements `IPool.Spawn()`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use `Pool<T>.Spawn()`
        /// instead.
        /// </summary>
        Component IPool.Spawn() {
            return this.Spawn();
        }

        /// <summary>
        /// Methods overriding this method can extend the spawning operations.
        /// </summary>
        /// <param name="instance">The spawned instance.</param>
        protected virtual void SpawnedInstance(T instance) { }

        /// <summary>
        /// Spawns a prefabricated instance from this pool at a position with an optional rotation and as a child of a
        /// parent.
        /// </summary>
        /// <param name="position">The position to spawn the new instance at.</param>
        /// <param name="rotation">The rotation to spawn the new instance with.</param>
        /// <param name="parent">The parent transform to parent the new instance under.</param>
        public T Spawn(Vector3 position, Quaternion rotation, Transform parent) {
            return this.SpawnInstance(position, rotation, parent);
        }

        /// <summary>
        /// Spawns a prefabricated instance from this pool at a position with an optional rotation.
        /// </summary>
        /// <param name="position">The position to spawn the new instance at.</param>
        /// <param name="rotation">The rotation to spawn the new instance with.</param>
        public T Spawn(Vector3 position, Quaternion rotation) {
            return this.Spawn(position, rotation, null);
        }

        /// <summary>
        /// Spawns a prefabricated instance from this pool at a position with no rotation.
        /// </summary>
        /// <param name="position">The position to spawn the new instance at.</param>
        public T Spawn(Vector3 position) {
            return this.Spawn(position, Quaternion.identity);
        }

        /// <summary>
        /// Spawns a prefabricated instance from this pool at the world origin with no rotation.
        /// </summary>
        public T Spawn() {
            return this.Spawn(Vector3.zero);
        }

        #endregion

        #region Despawn Methods

        /// <summary>
        /// Implements `IPool.Despawn()`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use
        /// `Pool<T>.Despawn()` instead.
        /// </summary>
        void IPool.Despawn(Component instance) {
            this.Despawn((T)instance);
        }

        /// <summary>
        /// Implements `IPool.Despawn()`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use
        /// `Pool<T>.Despawn()` instead.
        /// </summary>
        void IPool.Despawn(Component instance, float afterTime) {
            this.Despawn((T)instance, afterTime);
        }

        /// <summary>
        /// Implements `IPool.DespawnAll()`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use
        /// `Pool<T>.DespawnAll()` instead.
        /// </summary>
        void IPool.DespawnAll() {
            this.DespawnAll();
        }

        /// <summary>
        /// Despawns all the spawned instances from this pool.
        /// </summary>
        public void DespawnAll() {
            T[] spawned = this.spawnedInstances.ToArray();
            foreach (T instance in spawned) {
                this.Despawn(instance);
            }
        }

        /// <summary>
        /// Methods overriding this method can extend the despawning operations.
        /// </summary>
        /// <param name="instance">The despawned instance.</param>
        protected virtual void DespawnedInstance(T instance) {}

        /// <summary>
        /// Despawns an existing instance (instance of prefab T) after some seconds pass.
        /// </summary>
        /// <param name="instance">An instance of prefab T to despawn.</param>
        /// <param name="afterTime">The amount of time to wait before accepting despawn.</param>
        public void Despawn(T instance, float afterTime) {
            base.StartCoroutine(this.DespawnInstance(instance, afterTime));
        }

        /// <summary>
        /// Despawns an existing instance (instance of prefab T) immediately (i.e. within the same frame).
        /// </summary>
        public void Despawn(T instance) {
            this.DespawnInstance(instance);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Implements `IPool.HasSpawnedInstance()`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use
        /// `Pool<T>.HasSpawnedInstance()` instead.
        /// </summary>
        bool IPool.HasSpawnedInstance(Component instance) {
            return this.HasSpawnedInstance((T)instance);
        }

        /// <summary>
        /// Returns true if the instance was spawned from this pool.
        /// </summary>
        /// <param name="instance">The instance to test.</param>
        public bool HasSpawnedInstance(T instance) {
            return this.spawnedInstances.Contains(instance);
        }

        /// <summary>
        /// Implements `IPool.OwnsInstance()`.
        /// 
        /// Explicit-implemented to mean that direct derived classes and subclasses should use
        /// `Pool<T>.OwnsInstance()` instead.
        /// </summary>
        bool IPool.OwnsInstance(Component instance) {
            return this.OwnsInstance((T)instance);
        }

        /// <summary>
        /// Returns true if the instance is owned by this pool (not necessarily spawned).
        /// </summary>
        /// <param name="instance">The instance to test.</param>
        public bool OwnsInstance(T instance) {
            return this.allInstances.Contains(instance);
        }

        #endregion

        #region Spawn Coroutines

        /// <summary>
        /// Creates a new instance of the pool's prefab by instantiating it and parenting it under the transform that
        /// this pool is attached to. This method is used during the preloading stage and also when this pool has yet
        /// to spawn one instance of its prefab.
        /// 
        /// The instance is also disabled since it's the first time this object has been instantiated.
        /// </summary>
        private T CreateNewInstance() {
            T newInstance = Instantiate(this.prefab) as T;
            this.allInstances.Add(newInstance);

            newInstance.transform.parent = this.transform;
            newInstance.gameObject.SetActive(false);
            return newInstance;
        }

        /// <summary>
        /// Spawns an instance of this object pool's prefab.
        /// </summary>
        /// <remarks>
        /// This method will notify the prefab instance that it has been spawned via a message. This message is:
        /// ``OnSpawned``.
        /// </remarks>
        private T SpawnInstance(Vector3 position, Quaternion rotation, Transform parent) {
            T instanceToSpawn = null;
            
            if (this.pooledInstances.Count > 0) {
                instanceToSpawn = this.pooledInstances.Dequeue();
            } else {
                if (this.limitSize <= 0 || this.spawnedInstances.Count < this.limitSize) {
                    // We're below the limit, so we can spawn a new instance without overlapping
                    instanceToSpawn = this.CreateNewInstance();
                } else {
                    if (this.limitSize > 0 && this.useSpawnedIfLimitReached && this.spawnedInstances.Count > 0) {
                        // Spawn an already spawned prefab instance (i.e. one that is overlapping another).
                        instanceToSpawn = this.spawnedInstances[0];
                        this.spawnedInstances.RemoveAt(0);
                    }
                }
            }

            // Controlling the instance count failed, so return early.
            if (instanceToSpawn == null) {
                Debug.LogWarning("Unable to spawn an instance of " + this.prefab + ". Adjust settings on the " +
                                 "ObjectPool to eliminate this warning.", this);
                return null;
            }

            this.spawnedInstances.Add(instanceToSpawn);
            instanceToSpawn.gameObject.SetActive(true);
            instanceToSpawn.transform.position = position;
            instanceToSpawn.transform.rotation = rotation;
            instanceToSpawn.transform.parent = parent;

            this.SpawnedInstance(instanceToSpawn);
            instanceToSpawn.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);

            return instanceToSpawn;
        }

        #endregion

        #region Despawn Coroutines

        /// <summary>
        /// Despawns an instance of this object pool's prefab.
        /// </summary>
        /// <remarks>
        /// This method will notify the prefab instance that it has been despawned via a message. This message is:
        /// ``OnDespawned``.
        /// </remarks>
        private void DespawnInstance(T instance) {
            if (!this.spawnedInstances.Contains(instance)) return; // already despawned, or not this pool's
            this.DespawnedInstance(instance);
            instance.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            
            this.spawnedInstances.Remove(instance);
            this.pooledInstances.Enqueue(instance);

            instance.transform.parent = this.transform;
            instance.gameObject.SetActive(false);
        }

        /// <summary>
        /// Despawns an instance after a specified number of seconds has passed.
        /// </summary>
        /// <remarks>
        /// Despawning only occurs if the instance is already active. Attempting to despawn an already inactive
        /// instance will do nothing.
        /// </remarks>
        private IEnumerator DespawnInstance(T instance, float seconds) {
            // Wait the despawn amount, if any
            if (seconds > 0f) {
                yield return new WaitForSeconds(seconds);
            }
                
            // Ignore any queued, but unnecessary, despawn commands (i.e. already despawned instance). Also give
            // classes and subclasses a chance to prepare the instance if they need to.
            if (instance.gameObject.activeSelf) {
                this.DespawnInstance(instance);
            }
        }

        #endregion

        #region Preload Coroutines

        /// <summary>
        /// Preloads this pool over time, in particular by the preload frames size, after the preload delay.
        /// </summary>
        private IEnumerator PreloadOverTime() {
            if (this.preloadDelay > 0f) {
                yield return new WaitForSeconds(this.preloadDelay);
            }
            
            int amountToLoadPerFrame = Mathf.Max(1, this.preloadSize / Mathf.Clamp(this.preloadFrames, 1, int.MaxValue));
            int amountLoaded = 0;

            do {
                for (int i = 0; i < amountToLoadPerFrame && amountLoaded + i < this.preloadSize; i++) {
                    T newInstance = this.CreateNewInstance();
                    this.pooledInstances.Enqueue(newInstance);
                }

                amountLoaded += amountToLoadPerFrame;
                yield return 0;
            } while (amountLoaded < this.preloadSize);
        }
        #endregion

        #region Unity Lifecycle Methods

        private void OnEnable() {
            PoolManager.AddPool(this);
            
            // Prepare collections for the preloading phase
            this.pooledInstances = new Queue<T>();
            this.spawnedInstances = new List<T>();
            this.allInstances = new HashSet<T>();
            
            // Preload
            this.StartCoroutine(this.PreloadOverTime());
        }

        private void OnDestroy() {
            PoolManager.RemovePool(this);

            this.StopAllCoroutines();

            this.pooledInstances = null;
            this.spawnedInstances = null;
            this.allInstances = null;
        }

        // clears the pool, stops coroutines, and removes this pool from the pool manager
        private void OnDisable() {
            if (this.pooledInstances == null) return; // pool is already cleared
            
            PoolManager.RemovePool(this);
            
            this.StopAllCoroutines();
            
            this.pooledInstances.Clear();
            this.spawnedInstances.Clear();
            this.allInstances.Clear();

            this.pooledInstances = null;
            this.spawnedInstances = null;
            this.allInstances = null;
        }

        // performs sanity checks on exposed values in the inspector
        private void OnValidate() {
            this.Prefab = prefab;
            this.PreloadSize = this.preloadSize;
            this.PreloadFrames = this.preloadFrames;
            this.PreloadDelay = this.preloadDelay;
            this.LimitSize = this.limitSize;
        }
        #endregion
    }
}
