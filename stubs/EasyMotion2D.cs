/*
 * Stand-in for the EasyMotion2D sprite plugin, which can't be had here. Only what the scripts call:
 * a renderer with a colour and a depth, animation clips that play, loop or hold and send their
 * events to their own object, collision nodes that report bullets coming in and going out, and a
 * bitmap-font text. Nothing is drawn.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EasyMotion2D
{
	public class SpriteTransform
	{
		public string componentPath;
	}

	public class SpriteRenderer : MonoBehaviour
	{
		public Color color = Color.white;
		public int depth;

		/// <summary>The sprite part at a collision node's path, or null when the object has no such node.</summary>
		public SpriteTransform GetSpriteTransform(string componentPath)
		{
			CollisionComponent c = GetComponent<CollisionComponent>();
			bool found = c != null && c.nodes.Any(n => n.componentPath == componentPath);
			return found ? new SpriteTransform { componentPath = componentPath } : null;
		}
	}

	public class SpriteAnimationEvent
	{
		public float time;
		public string functionName;
		public SpriteAnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
	}

	public class SpriteAnimationClip
	{
		public string name;
		public float length;
		public bool loop;
		public SpriteAnimationEvent[] events;
		public SpriteAnimationClip(string name, float length, bool loop, params SpriteAnimationEvent[] events)
		{
			this.name = name; this.length = length; this.loop = loop; this.events = events;
		}
	}

	public class SpriteAnimationState
	{
		public float speed = 1f;
		internal SpriteAnimationClip clip;
		internal float time;
		internal bool fresh;
	}

	/// <summary>Plays its first clip at Start; each frame advances by deltaTime x speed and sends the events it passes.</summary>
	public class SpriteAnimation : MonoBehaviour
	{
		public SpriteAnimationClip[] clips = new SpriteAnimationClip[0];
		readonly Dictionary<string, SpriteAnimationState> states = new Dictionary<string, SpriteAnimationState>();
		SpriteAnimationState playing;

		public SpriteAnimationState this[string name]
		{
			get
			{
				SpriteAnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					SpriteAnimationClip clip = clips.FirstOrDefault(c => c.name == name);
					if (clip == null) return null;
					states[name] = s = new SpriteAnimationState { clip = clip };
				}
				return s;
			}
		}

		public string playingClip { get { return playing != null ? playing.clip.name : null; } }

		public void Play(string name)
		{
			playing = this[name];
			if (playing != null) { playing.time = 0; playing.fresh = true; }
		}

		public void StopAll() { playing = null; }

		void Start()
		{
			if (playing == null && clips.Length > 0) Play(clips[0].name);
		}

		void Update()
		{
			SpriteAnimationState s = playing;
			if (s == null || (!s.fresh && !s.clip.loop && s.time >= s.clip.length)) return;
			float from = s.fresh ? -1f : s.time;
			s.fresh = false;
			s.time += Time.deltaTime * s.speed;
			if (!Send(s, from, s.time) || s.time < s.clip.length) return;
			if (s.clip.loop && s.clip.length > 0)
			{
				s.time %= s.clip.length;
				Send(s, -1f, s.time);
			}
			else s.time = s.clip.length;
		}

		/// <summary>Sends the events timed after from and up to to; false once an event changed the clip.</summary>
		bool Send(SpriteAnimationState s, float from, float to)
		{
			foreach (SpriteAnimationEvent e in s.clip.events)
				if (e.time > from && e.time <= to)
				{
					SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
					if (playing != s || s.fresh || gameObject.destroyed) return false;
				}
			return true;
		}
	}

	public static class SpriteAnimationUtility
	{
		public static SpriteAnimationClip[] GetAnimationClips(SpriteAnimation animation) { return animation.clips; }
	}

	/// <summary>A bone's hit area: a rectangle about the object's position, scaled by its localScale.</summary>
	public class CollisionNode
	{
		public string componentPath;
		public Rect rect;
		public CollisionNode(string componentPath, Rect rect) { this.componentPath = componentPath; this.rect = rect; }
	}

	public class CollisionNodeInfo
	{
		public Collider collider;
		public CollisionNode hitNode;
	}

	/// <summary>Sends OnComponentTriggerEnter / Exit when a collider with a Rigidbody comes into or leaves a node.</summary>
	public class CollisionComponent : MonoBehaviour
	{
		public SpriteAnimationClip basicBoneClip;
		public CollisionNode[] nodes = new CollisionNode[0];
		readonly HashSet<(Collider, CollisionNode)> inside = new HashSet<(Collider, CollisionNode)>();

		void FixedUpdate()
		{
			inside.RemoveWhere(p => p.Item1 == null);
			Vector3 p0 = transform.position, scale = transform.localScale;
			foreach (Collider c in Engine.Active<Collider>())
			{
				if (c.GetComponent<Rigidbody>() == null) continue;
				foreach (CollisionNode node in nodes)
				{
					float x0 = p0.x + node.rect.x * scale.x, x1 = p0.x + (node.rect.x + node.rect.width) * scale.x;
					float y0 = p0.y + node.rect.y * scale.y, y1 = p0.y + (node.rect.y + node.rect.height) * scale.y;
					Vector3 q = c.transform.position;
					bool hit = q.x >= System.Math.Min(x0, x1) - c.radius && q.x <= System.Math.Max(x0, x1) + c.radius
						&& q.y >= System.Math.Min(y0, y1) - c.radius && q.y <= System.Math.Max(y0, y1) + c.radius;
					if (hit == inside.Contains((c, node))) continue;
					if (hit) inside.Add((c, node)); else inside.Remove((c, node));
					SendMessage(hit ? "OnComponentTriggerEnter" : "OnComponentTriggerExit",
						new CollisionNodeInfo { collider = c, hitNode = node }, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public class BitmapFontTextRenderer : MonoBehaviour
	{
		public string text;
	}
}
