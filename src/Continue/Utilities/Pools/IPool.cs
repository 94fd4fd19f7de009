using UnityEngine;

namespace Continue.Utilities.Pools {
    /** <summary>
      * Interface that represents an object pool. This interface is what the PoolManager actually works with to help
      * support pooling new prefab types without changing the PoolManager implementation.
      * </summary>
      */
    public interface IPool {
        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.Prefab` instead.
          * </summary>
          */
        Component Prefab { get; set; }

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.PreloadSize` instead.
          * </summary>
          */
        int PreloadSize { get; set; }

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.PreloadFrames` instead.
          * </summary>
          */
        int PreloadFrames { get; set; }

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.PreloadDelay` instead.
          * </summary>
          */
        float PreloadDelay { get; set; }

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.LimitSize` instead.
          * </summary>
          */
        int LimitSize { get; set; }

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.UseSpawnedIfLimitReached` instead.
          * </summary>
          */
        bool UseSpawnedIfLimitReached { get; set; }

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.Spawn(Vector3, Quaternion, Transform)` instead.
          * </summary>
          */
        Component Spawn(
            Vector3 position,
            Quaternion rotation,
            Transform parent
        );

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.Spawn(Vector3, Quaternion)` instead.
          * </summary>
          */
        Component Spawn(
            Vector3 position,
            Quaternion rotation
        );

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.Spawn(Vector3)` instead.
          * </summary>
          */
        Component Spawn(
            Vector3 position
        );

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.Spawn()`instead.
          * </summary>
          */
        Component Spawn();

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.Despawn(InterfaceComponent)` instead.
          * </summary>
          */
        void Despawn(Component instance);

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.Despawn(InterfaceComponent, float)` instead.
          * </summary>
          */
        void Despawn(
            Component instance,
            float afterTime
        );

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.DespawnAll()` instead.
          * </summary>
          */
        void DespawnAll();

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.HasSpawnedInstance(InterfaceComponent)` instead.
          * </summary>
          */
        bool HasSpawnedInstance(
            Component instance
        );

        /** <summary>
          * Explicit-implemented to mean that direct derived classes and subclasses should use
          * `Pool<InterfaceComponent>.OwnsInstance(InterfaceComponent)` instead.
          * </summary>
          */
        bool OwnsInstance(
            Component instance
        );
    }
}
