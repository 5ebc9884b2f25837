// Stand-in for UnityEngine's sound, particles, camera and physics: AudioSource, AudioClip,
// ParticleSystem, Camera, Ray, RaycastHit, Physics and Collider. Written from the calls in src/,
// not from Unity's code. No sound or picture is made; clips and particles only last their length.
namespace UnityEngine
{
	/// <summary>A blank placeholder clip of a given length.</summary>
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		private bool b_playing;
		private double d_startTime;

		/// <summary>Playing from Play until its clip's length has passed, or until Pause or Stop.</summary>
		public bool isPlaying { get { return b_playing && (clip == null || Engine.d_time - d_startTime < clip.length); } }

		public void Play() { b_playing = true; d_startTime = Engine.d_time; }
		public void Pause() { b_playing = false; }
		public void Stop() { b_playing = false; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool playOnAwake = true;

		private double d_playTime = -1.0;

		public void Play() { d_playTime = Engine.d_time; }

		/// <summary>Alive from Play until its duration has passed.</summary>
		public bool IsAlive() { return d_playTime >= 0.0 && Engine.d_time - d_playTime < duration; }

		private void OnEnable()
		{
			if (playOnAwake) { Play(); }
		}
	}

	/// <summary>An orthographic camera: the screen's height spans twice orthographicSize around it.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		private float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + (position.x - Screen.width * 0.5f) * UnitsPerPixel, p.y + (position.y - Screen.height * 0.5f) * UnitsPerPixel, p.z), new Vector3(0f, 0f, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width * 0.5f, (position.y - p.y) / UnitsPerPixel + Screen.height * 0.5f, position.z - p.z);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	/// <summary>A box of the given size centred on its transform's position.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		/// <summary>The nearest collider along the ray's z whose box holds the ray's x and y.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			foreach (Collider c in Engine.LiveColliders())
			{
				Vector3 p = c.transform.position;
				if (System.Math.Abs(ray.origin.x - p.x) * 2f > c.size.x || System.Math.Abs(ray.origin.y - p.y) * 2f > c.size.y) { continue; }
				if (p.z < ray.origin.z) { continue; }
				if (hitInfo.collider == null || p.z < hitInfo.collider.transform.position.z) { hitInfo.collider = c; }
			}
			return hitInfo.collider != null;
		}
	}
}
