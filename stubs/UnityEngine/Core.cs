// Stand-in for the Unity engine's object model (UnityEngine): objects, game objects, components,
// transforms and MonoBehaviours, and Engine, the part that the host drives: the scene, the player
// loop, the pointer and keys, the screen and the output. It follows Unity's documented rules where
// the game relies on them: Find sees active objects only, Instantiate names copies "NAME(Clone)",
// Destroy takes effect at the end of the frame and a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = string.Empty;
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go != null)
			{
				return Engine.Clone(go);
			}
			Component component = original as Component;
			if (component != null)
			{
				GameObject copy = Engine.Clone(component.gameObject);
				return copy.m_Components[component.gameObject.m_Components.IndexOf(component)];
			}
			Material material = original as Material;
			if (material != null)
			{
				Material copy = new Material(material);
				copy.name = material.name + "(Clone)";
				return copy;
			}
			return original;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static void Destroy(Object o)
		{
			if (o)
			{
				Engine.s_ToDestroy.Add(o);
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_InScene;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			m_Components.Add(transform);
			m_InScene = !Engine.Prefab;
			if (m_InScene)
			{
				Engine.s_Objects.Add(this);
			}
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			m_ActiveSelf = value;
			if (value)
			{
				Engine.Wake(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.gameObject = this;
			m_Components.Add(component);
			Engine.Wake(this);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in m_Components)
			{
				if (c is T && c)
				{
					return c as T;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			Collect(found, true);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool self) where T : class
		{
			if (!self && !m_ActiveSelf)
			{
				return;
			}
			foreach (Component c in m_Components)
			{
				if (c is T && c)
				{
					found.Add(c as T);
				}
			}
			foreach (Transform child in transform.m_Children)
			{
				child.gameObject.Collect(found, false);
			}
		}

		/// <summary>
		/// A path from "/" walks from a root object (a trailing "/" is ignored); a plain name finds
		/// an object of that name anywhere. Only active objects are found.
		/// </summary>
		public static GameObject Find(string name)
		{
			if (!name.StartsWith("/"))
			{
				foreach (GameObject go in Engine.s_Objects)
				{
					if (go.name == name && go.activeInHierarchy && !go.m_Destroyed)
					{
						return go;
					}
				}
				return null;
			}
			string[] parts = name.Trim('/').Split('/');
			Transform current = null;
			foreach (GameObject go in Engine.s_Objects)
			{
				if (go.transform.parent == null && go.name == parts[0] && go.m_ActiveSelf && !go.m_Destroyed)
				{
					current = go.transform;
					break;
				}
			}
			for (int i = 1; i < parts.Length && current != null; i++)
			{
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.gameObject.name == parts[i] && child.gameObject.m_ActiveSelf)
					{
						next = child;
						break;
					}
				}
				current = next;
			}
			return current == null ? null : current.gameObject;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.s_Objects)
			{
				if (go.tag == tag && go.activeInHierarchy && !go.m_Destroyed)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }

		/// <summary>
		/// A copy for Instantiate; components that own a material or engine state give it fresh.
		/// </summary>
		internal virtual Component CopyTo(GameObject go)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = go;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal IEnumerator m_Routine;
		internal float m_WakeTime;
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal List<Invocation> m_Invokes = new List<Invocation>();
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();

		internal class Invocation
		{
			public string Method;
			public float Time;
			public float Repeat;
		}

		internal override Component CopyTo(GameObject go)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CopyTo(go);
			copy.m_Awoken = false;
			copy.m_Started = false;
			copy.m_Invokes = new List<Invocation>();
			copy.m_Coroutines = new List<Coroutine>();
			return copy;
		}

		public void Invoke(string method, float time)
		{
			m_Invokes.Add(new Invocation { Method = method, Time = UnityEngine.Time.time + time, Repeat = -1f });
		}

		public void InvokeRepeating(string method, float time, float repeatRate)
		{
			m_Invokes.Add(new Invocation { Method = method, Time = UnityEngine.Time.time + time, Repeat = repeatRate });
		}

		/// <summary>
		/// Runs the routine up to its first yield now, then on from the player loop.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { m_Routine = routine };
			if (Engine.Step(coroutine))
			{
				m_Coroutines.Add(coroutine);
			}
			return coroutine;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : Divide(m_Parent.rotation.Inverse() * (value - m_Parent.position), m_Parent.lossyScale, m_LocalPosition); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : m_Parent.rotation.Inverse() * value; }
		}

		static Vector3 Divide(Vector3 v, Vector3 by, Vector3 keep)
		{
			return new Vector3(by.x != 0f ? v.x / by.x : keep.x, by.y != 0f ? v.y / by.y : keep.y, by.z != 0f ? v.z / by.z : keep.z);
		}

		/// <summary>
		/// Setting the parent keeps the world position, rotation and scale.
		/// </summary>
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (m_Parent != null)
				{
					m_Parent.m_Children.Remove(this);
				}
				m_Parent = value;
				if (m_Parent != null)
				{
					m_Parent.m_Children.Add(this);
					m_LocalScale = Divide(worldScale, m_Parent.lossyScale, m_LocalScale);
				}
				else
				{
					m_LocalScale = worldScale;
				}
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		internal override Component CopyTo(GameObject go)
		{
			return go.transform;
		}
	}
}
