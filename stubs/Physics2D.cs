// Stand-in for the Unity engine's 2D physics queries: point and area tests against the enabled
// circle and box colliders of live scene objects, sized by the objects' scale.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public abstract class Collider2D : Behaviour {
	internal abstract bool Contains(Vector2 p);
	internal abstract bool Overlaps(Vector2 min, Vector2 max);
}

public class CircleCollider2D : Collider2D {
	public float radius = 0.5f;

	float scaled {
		get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
	}

	internal override bool Contains(Vector2 p) { return Vector2.Distance(p, transform.position) <= scaled; }

	internal override bool Overlaps(Vector2 min, Vector2 max) {
		Vector2 c = transform.position;
		Vector2 nearest = new Vector2(Math.Max(min.x, Math.Min(max.x, c.x)), Math.Max(min.y, Math.Min(max.y, c.y)));
		return Vector2.Distance(nearest, c) <= scaled;
	}
}

public class BoxCollider2D : Collider2D {
	public Vector2 size = new Vector2(1, 1);

	Vector2 half {
		get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
	}

	internal override bool Contains(Vector2 p) { return Overlaps(p, p); }

	internal override bool Overlaps(Vector2 min, Vector2 max) {
		Vector2 c = transform.position, h = half;
		return c.x - h.x <= max.x && c.x + h.x >= min.x && c.y - h.y <= max.y && c.y + h.y >= min.y;
	}
}

public struct RaycastHit2D {
	public Collider2D collider;
	public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
}

public static class Physics2D {
	static IEnumerable<Collider2D> Enabled() {
		return Engine.Live().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled);
	}

	// Nearest to the camera (lowest z) first.
	public static Collider2D[] OverlapPointAll(Vector2 point) {
		return Enabled().Where(c => c.Contains(point)).OrderBy(c => c.transform.position.z).ToArray();
	}

	public static Collider2D OverlapPoint(Vector2 point) { return OverlapPointAll(point).FirstOrDefault(); }

	public static Collider2D[] OverlapAreaAll(Vector2 a, Vector2 b) {
		Vector2 min = new Vector2(Math.Min(a.x, b.x), Math.Min(a.y, b.y)), max = new Vector2(Math.Max(a.x, b.x), Math.Max(a.y, b.y));
		return Enabled().Where(c => c.Overlaps(min, max)).ToArray();
	}

	// Only a ray of no length is cast: it hits what lies under the point.
	public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
		return new RaycastHit2D { collider = OverlapPoint(origin) };
	}
}
}
