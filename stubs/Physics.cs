// Stand-in for the Unity engine's physics: bodies, axis-aligned box colliders, rays and contacts,
// computed from the scene as src/ needs them. Host.cs runs one step a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// Holds only Impulse, one of the four modes of Unity's ForceMode.
/// </summary>
public enum ForceMode { Impulse }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float mass = 1;
    public bool isKinematic, useGravity = true;

    public void MovePosition(Vector3 position) { transform.position = position; }

    public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force * (1 / mass); }
}

public class Collider : Component
{
    public bool enabled = true, isTrigger;
    internal virtual Vector3 Center => transform.position;
    internal virtual Vector3 Half => new Vector3(0, 0, 0);
}

public class BoxCollider : Collider
{
    public Vector3 center, size = new Vector3(1, 1, 1);
    internal override Vector3 Center => transform.position + center;
    internal override Vector3 Half => size * 0.5f;
}

// Stands upright; its box is radius wide and height tall.
public class CapsuleCollider : Collider
{
    public Vector3 center;
    public float height = 2, radius = 0.5f;
    internal override Vector3 Center => transform.position + center;
    internal override Vector3 Half => new Vector3(radius, height / 2, radius);
}

public class Collision
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
}

public struct RaycastHit
{
    public Collider collider;
}

public static class Physics
{
    internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

    static List<Collider> Colliders() => Host.Active<Collider>().Where(c => c.enabled).ToList();

    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

    // The nearest collider the ray enters within maxDistance; one that holds the origin is never hit.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        direction = direction * (1 / Vector3.Distance(direction, new Vector3(0, 0, 0)));
        foreach(var c in Colliders()){
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for(int i = 0; i < 3; i++){
                float lo = c.Center[i] - c.Half[i] - origin[i], hi = c.Center[i] + c.Half[i] - origin[i];
                if(direction[i] == 0){
                    if(lo > 0 || hi < 0) far = float.NegativeInfinity;
                    continue;
                }
                near = Math.Max(near, Math.Min(lo / direction[i], hi / direction[i]));
                far = Math.Min(far, Math.Max(lo / direction[i], hi / direction[i]));
            }
            if(near >= 0 && near <= far && near <= maxDistance){
                maxDistance = near;
                hitInfo.collider = c;
            }
        }
        return hitInfo.collider != null;
    }

    // The axis along which a and b overlap least, or -1 when they are further apart than slack.
    static int Overlap(Collider a, Collider b, float slack, out float least)
    {
        int axis = -1;
        least = float.MaxValue;
        for(int i = 0; i < 3; i++){
            float o = a.Half[i] + b.Half[i] - Math.Abs(a.Center[i] - b.Center[i]);
            if(o <= -slack) return -1;
            if(o < least){ least = o; axis = i; }
        }
        return axis;
    }

    internal static void Step()
    {
        var all = Colliders();
        foreach(var body in Host.Active<Rigidbody>()){
            if(body.isKinematic) continue;
            if(body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
            body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            var own = body.GetComponent<Collider>();
            if(own == null || !own.enabled || own.isTrigger) continue;
            foreach(var other in all){
                if(other.gameObject == body.gameObject || other.isTrigger) continue;
                int axis = Overlap(own, other, 0, out float depth);
                if(axis < 0) continue;
                var position = body.transform.position;
                float away = own.Center[axis] >= other.Center[axis] ? 1 : -1;
                position[axis] += away * depth;
                body.transform.position = position;
                // Landing on something stops the body, as ground friction would.
                if(axis == 1 && away > 0) body.velocity = new Vector3(0, 0, 0);
                else body.velocity[axis] = 0;
            }
        }

        var touching = new HashSet<(Collider, Collider)>();
        for(int i = 0; i < all.Count; i++){
            for(int j = i + 1; j < all.Count; j++){
                Collider a = all[i], b = all[j];
                // A message is sent for any pair in which at least one side has a Rigidbody,
                // kinematic or not. In Unity, two non-trigger colliders whose bodies are both
                // kinematic raise no collision message.
                if(a.gameObject == b.gameObject || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)) continue;
                if(Overlap(a, b, 0.001f, out _) < 0) continue;
                touching.Add((a, b));
                if(contacts.Contains((a, b))) continue;
                // Only the Enter messages are sent, once when a pair starts touching. The Stay and
                // Exit messages, for collisions or triggers, are never called, unlike in Unity.
                Touch(a.gameObject, b, a.isTrigger || b.isTrigger);
                Touch(b.gameObject, a, a.isTrigger || b.isTrigger);
            }
        }
        contacts = touching;
    }

    static void Touch(GameObject owner, Collider other, bool trigger)
    {
        foreach(var script in owner.components.OfType<MonoBehaviour>().ToList()){
            if(trigger) Host.Call(script, "OnTriggerEnter", other);
            else Host.Call(script, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
        }
    }
}
