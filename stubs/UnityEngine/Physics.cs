// Stand-in for the Unity engine: flat terrain, colliders, the character controller and ground checks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Flat ground at the height of its object.</summary>
    public class Terrain : Behaviour
    {
        public Terrain() { activeTerrain = this; }

        public static Terrain activeTerrain { get; private set; }

        public float SampleHeight(Vector3 worldPosition) => transform.position.y;
    }

    public struct LayerMask
    {
    }

    public static class Physics
    {
        /// <summary>True when the sphere touches the ground.</summary>
        public static bool CheckSphere(Vector3 position, float radius, LayerMask layerMask) =>
            Terrain.activeTerrain != null && position.y - radius <= Terrain.activeTerrain.SampleHeight(position);
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    /// <summary>A capsule 2 high and 0.5 wide around its object's position.</summary>
    public class CharacterController : Collider
    {
        const float height = 2, radius = 0.5f;
        readonly HashSet<Collider> touching = new HashSet<Collider>();

        /// <summary>Moves, keeps the feet above the ground and sends OnTriggerEnter for each trigger entered.</summary>
        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            if (Terrain.activeTerrain != null)
                p.y = Math.Max(p.y, Terrain.activeTerrain.SampleHeight(p) + height / 2);
            transform.position = p;

            foreach (var trigger in Host.components.OfType<SphereCollider>().Where(c => c.isTrigger && c.gameObject.activeInHierarchy).ToArray())
            {
                float reach = trigger.radius + radius;
                if ((trigger.transform.position - p).sqrMagnitude > reach * reach)
                    touching.Remove(trigger);
                else if (touching.Add(trigger))
                    Host.SendToObject(gameObject, "OnTriggerEnter", trigger);
            }
        }
    }
}
