// Stand-in for the game engine's physics, written from the scripts' calls; it is not the engine.
// Bodies move by their velocity and get contact messages; it applies no gravity and solves no
// collisions. Colliders are boxes, turned and scaled with their transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Collider : Component { }

public class BoxCollider : Collider {
    public Vector3 center;
    public Vector3 size = Vector3.one;

    /// <summary>World centre, axes and half extents.</summary>
    void Box(out Vector3 middle, out Vector3[] axes, out float[] half) {
        Quaternion rotation = transform.rotation;
        Vector3 scale = transform.lossyScale;
        middle = transform.TransformPoint(center);
        axes = new[] { rotation * new Vector3(1, 0, 0), rotation * new Vector3(0, 1, 0), rotation * new Vector3(0, 0, 1) };
        half = new[] { Math.Abs(scale.x * size.x) / 2, Math.Abs(scale.y * size.y) / 2, Math.Abs(scale.z * size.z) / 2 };
    }

    internal bool Touches(Vector3 point, float radius) {
        Box(out Vector3 middle, out Vector3[] axes, out float[] half);
        float gap = 0;
        for(int i = 0; i < 3; i++) {
            float outside = Math.Max(Math.Abs(Vector3.Dot(point - middle, axes[i])) - half[i], 0);
            gap += outside * outside;
        }
        return gap <= radius * radius;
    }

    /// <summary>Separating-axis test of two boxes; boxes that just meet touch.</summary>
    internal bool Touches(BoxCollider other) {
        Box(out Vector3 middleA, out Vector3[] axesA, out float[] halfA);
        other.Box(out Vector3 middleB, out Vector3[] axesB, out float[] halfB);
        var tests = axesA.Concat(axesB).ToList();
        foreach(Vector3 a in axesA) tests.AddRange(axesB.Select(b => Vector3.Cross(a, b)));
        foreach(Vector3 test in tests.Where(t => t.magnitude > 1e-4f).Select(t => t.normalized)) {
            float reach = 0;
            for(int i = 0; i < 3; i++) {
                reach += halfA[i] * Math.Abs(Vector3.Dot(axesA[i], test)) + halfB[i] * Math.Abs(Vector3.Dot(axesB[i], test));
            }
            if(Math.Abs(Vector3.Dot(middleB - middleA, test)) > reach + 1e-3f) return false;
        }
        return true;
    }

    /// <summary>Distance along the ray to the box's surface, or null when the ray misses it.</summary>
    internal float? Hit(Vector3 origin, Vector3 direction) {
        Box(out Vector3 middle, out Vector3[] axes, out float[] half);
        float near = 0, far = float.MaxValue;
        for(int i = 0; i < 3; i++) {
            float start = Vector3.Dot(origin - middle, axes[i]), step = Vector3.Dot(direction, axes[i]);
            if(Math.Abs(step) < 1e-6f) {
                if(Math.Abs(start) > half[i]) return null;
                continue;
            }
            float t1 = (-half[i] - start) / step, t2 = (half[i] - start) / step;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
        }
        return near <= far ? near : (float?)null;
    }
}

public enum ForceMode { Force, Impulse }

public class Rigidbody : Component {
    public Vector3 velocity;
    public Vector3 angularVelocity;
    public bool isKinematic;
    public bool useGravity = true;
    public float mass = 1;
    public float sleepVelocity = 0.14f;
    public float sleepAngularVelocity = 0.14f;
    internal List<BoxCollider> touching = new List<BoxCollider>();

    internal override Component Copy() {
        var copy = (Rigidbody)base.Copy();
        copy.touching = new List<BoxCollider>();
        return copy;
    }

    /// <summary>
    /// Moves the transform at once; the engine moves the body during the next physics step.
    /// </summary>
    public void MovePosition(Vector3 position) { transform.position = position; }
    public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }

    /// <summary>Impulses change the velocity by force/mass, forces by force/mass over one step; the
    /// torque about the body's position turns the angular velocity likewise (unit inertia per mass).</summary>
    public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) {
        if(isKinematic) return;
        float scale = (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime) / mass;
        velocity += force * scale;
        angularVelocity += Vector3.Cross(position - transform.position, force) * scale;
    }

    public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
        Vector3 away = transform.position - explosionPosition;
        // Full force anywhere within the radius, and at radius 0 none unless the body sits on the
        // explosion point; the engine fades the force with distance and applies all of it at
        // radius 0.
        if(away.magnitude <= explosionRadius) AddForceAtPosition(away.normalized * explosionForce, explosionPosition, ForceMode.Force);
    }
}

public struct RaycastHit {
    public Vector3 point;
    public float distance;
    public Collider collider;
}

public struct ContactPoint {
    public Collider otherCollider;
}

public class Collision {
    public Collider collider;
    public ContactPoint[] contacts;
}

public static class LayerMask {
    static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

    /// <summary>Each name gets its own number; user layers start at 8, as in the engine.</summary>
    public static int NameToLayer(string layerName) {
        // An unknown name is given the next number here, the first new one 1 + 7 = 8, where the
        // engine returns -1 for a name with no layer.
        if(!layers.TryGetValue(layerName, out int layer)) layers[layerName] = layer = layers.Count + 7;
        return layer;
    }
}

public static class Physics {
    public static Vector3 gravity = new Vector3(0, -9.81f, 0);

    static IEnumerable<BoxCollider> Colliders(int layerMask) {
        return Engine.Active().Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components.OfType<BoxCollider>());
    }

    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) {
        return Colliders(layerMask).Where(c => c.Touches(position, radius)).ToArray();
    }

    public static bool CheckSphere(Vector3 position, float radius, int layerMask) {
        return OverlapSphere(position, radius, layerMask).Length > 0;
    }

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
        hitInfo = new RaycastHit { distance = float.MaxValue };
        direction = direction.normalized;
        foreach(BoxCollider collider in Colliders(layerMask)) {
            float? along = collider.Hit(origin, direction);
            // A ray starting inside a box clamps near to 0 and hits at distance 0; the engine's
            // raycast does not report colliders the ray starts in.
            if(along <= distance && along < hitInfo.distance) {
                hitInfo = new RaycastHit { distance = along.Value, point = origin + direction * along.Value, collider = collider };
            }
        }
        return hitInfo.collider != null;
    }

    /// <summary>Moves the bodies by their velocity, then tells each moving body with a collider and a
    /// script which colliders of other objects it started, went on, or stopped touching.</summary>
    internal static void Simulate() {
        List<Rigidbody> bodies = Engine.Active().Select(g => g.rigidbody).Where(b => b != null && !b.isKinematic).ToList();
        foreach(Rigidbody body in bodies) body.transform.position += body.velocity * Time.fixedDeltaTime;
        List<BoxCollider> all = Colliders(~0).ToList();
        foreach(Rigidbody body in bodies) {
            BoxCollider own = body.GetComponent<BoxCollider>();
            if(own == null || !body.gameObject.components.OfType<MonoBehaviour>().Any()) continue;
            List<BoxCollider> now = all.Where(c => c.gameObject != body.gameObject && own.Touches(c)).ToList();
            foreach(BoxCollider other in now) Send(body, body.touching.Contains(other) ? "OnCollisionStay" : "OnCollisionEnter", other);
            foreach(BoxCollider other in body.touching.Except(now)) Send(body, "OnCollisionExit", other);
            body.touching = now;
        }
    }

    static void Send(Rigidbody body, string message, BoxCollider other) {
        var collision = new Collision { collider = other, contacts = new[] { new ContactPoint { otherCollider = other } } };
        foreach(MonoBehaviour behaviour in body.gameObject.components.OfType<MonoBehaviour>().Where(b => b.started).ToList()) {
            Engine.Call(behaviour, message, collision);
        }
    }
}
}
