// Stand-in for the Unity engine: an orthographic camera along +z, box colliders, renderers that draw nothing, text and sound.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Component {
		/// <summary>
		/// Returns any Camera that is found, whether or not it is tagged; Unity's Camera.main gives
		/// the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => (Camera)FindObjectOfType(typeof(Camera));
		public float orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 100;
		internal float PixelsPerUnit => Screen.height / (2 * orthographicSize);

		public Ray ScreenPointToRay(Vector3 p) {
			// Ignores the camera's rotation and starts the ray at the camera's own position, while
			// Unity starts an orthographic ray on the near clip plane.
			return new Ray(transform.position + new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0) * (1 / PixelsPerUnit), Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3(Screen.width / 2f + d.x * PixelsPerUnit, Screen.height / 2f + d.y * PixelsPerUnit, d.z);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public float distance;
		public Transform transform;
	}

	public static class Physics {
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) {
			var hits = new List<RaycastHit>();
			// Only box colliders are tested here; Unity's RaycastAll also hits every other kind of
			// collider.
			foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>())
				if ((layerMask & 1 << c.gameObject.layer) != 0 && c.bounds.IntersectRay(ray, out float d) && d <= maxDistance)
					hits.Add(new RaycastHit { distance = d, transform = c.transform });
			return hits.ToArray();
		}
	}

	public class BoxCollider : Component {
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// Ignores rotation, unlike Unity, whose collider bounds enclose the rotated box.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position + Vector3.Scale(transform.lossyScale, center), Vector3.Scale(transform.lossyScale, size));
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size * 0.5f;

		/// <summary>For rays along +z, as the camera casts them.</summary>
		public bool IntersectRay(Ray ray, out float distance) {
			Vector3 o = ray.origin - center, e = extents;
			distance = Math.Max(-e.z - o.z, 0);
			return Math.Abs(o.x) <= e.x && Math.Abs(o.y) <= e.y && o.z <= e.z;
		}
	}

	public struct Plane {
		public Vector3 normal;
		public float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal; distance = -Vector3.Dot(inNormal, inPoint); }
	}

	public static class GeometryUtility {
		/// <summary>The six planes of the camera's box of view, normals inward.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera) {
			Vector3 c = camera.transform.position;
			float h = camera.orthographicSize, w = h * Screen.width / Screen.height;
			return new[] {
				new Plane(Vector3.right, c + Vector3.left * w), new Plane(Vector3.left, c + Vector3.right * w),
				new Plane(Vector3.up, c - Vector3.up * h), new Plane(Vector3.up * -1, c + Vector3.up * h),
				new Plane(Vector3.forward, c + Vector3.forward * camera.nearClipPlane), new Plane(Vector3.back, c + Vector3.forward * camera.farClipPlane),
			};
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) {
			foreach (Plane p in planes) {
				Vector3 e = bounds.extents, n = p.normal;
				Vector3 corner = bounds.center + new Vector3(Math.Sign(n.x) * e.x, Math.Sign(n.y) * e.y, Math.Sign(n.z) * e.z);
				if (Vector3.Dot(n, corner) + p.distance < 0) return false;
			}
			return true;
		}
	}

	public class Material {
		public Color color = Color.white;
	}

	/// <summary>A unit box at its transform.</summary>
	public class Renderer : Component {
		public Material material = new Material();
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class TextMesh : Component {
		public string text;
		public Font font;
	}

	public enum CursorMode { Auto }

	/// <summary>Keeps the texture it shows, for the host to print.</summary>
	public static class Cursor {
		public static Texture2D current { get; private set; }
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { current = texture; }
	}

	public class Font : Object { }
	public class Texture2D : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
	}
}
