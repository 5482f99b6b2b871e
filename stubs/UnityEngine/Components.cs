// Stand-in for the Unity engine (UnityEngine): the built-in components the game's scripts use, and
// the attributes UIViewport carries. Nothing is drawn or heard: cameras project, sprites and clips
// are names, and an audio source plays on the game clock and says so on standard error.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		/// <summary>The first enabled camera on an active object in the scene.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject root in Engine.Roots)
				{
					Camera cam = root.GetComponentInChildren<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		/// <summary>Orthographic: orthographicSize world units above the centre reach the top of the screen.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float unit = Screen.height / 2f / orthographicSize;
			return new Vector3(Screen.width / 2f + d.x * unit, Screen.height / 2f + d.y * unit, d.z);
		}
	}

	/// <summary>Nothing animates here: triggers are taken and dropped.</summary>
	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class AudioSource : Behaviour
	{
		private double endTime;

		public AudioClip clip;

		public bool isPlaying { get { return Engine.now < endTime; } }

		public void Play()
		{
			endTime = Engine.now + (clip == null ? 0 : clip.length);
			Debug.Log("audio: play " + (clip == null ? "nothing" : clip.name));
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Debug.Log("audio: play " + oneShot.name);
		}

		public void Stop()
		{
			endTime = 0;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}
