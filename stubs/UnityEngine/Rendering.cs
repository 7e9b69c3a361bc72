// Stand-in for Unity's rendering and sound (UnityEngine): blank white materials with colours by
// property name, renderers, particles, the camera with the host's screen, and audio sources that
// report each sound on the host's output and play for their clip's length (blank clips are silent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string property)
		{
			Color c;
			return m_Colors.TryGetValue(property, out c) ? c : Color.white;
		}

		public void SetColor(string property, Color c) { m_Colors[property] = c; }
	}

	public class Renderer : Component
	{
		Material m_Material;
		bool m_Owned;
		public bool enabled = true;

		/// <summary>
		/// Reading gives this renderer's own copy of its material, as Unity does.
		/// </summary>
		public Material material
		{
			get
			{
				if (!m_Owned)
				{
					m_Material = m_Material == null ? new Material("Blank") : new Material(m_Material);
					m_Owned = true;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_Owned = false;
			}
		}

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		internal override Component CopyTo(GameObject go)
		{
			Renderer copy = (Renderer)base.CopyTo(go);
			if (m_Owned)
			{
				copy.m_Material = new Material(m_Material);
			}
			return copy;
		}
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth;
		public float endWidth;
	}

	public class ParticleSystem : Component
	{
		public float startSize;
		public float startSpeed;
		public int maxParticles;
		public bool enableEmission = true;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}

		public int pixelWidth { get { return Engine.ScreenWidth; } }
		public int pixelHeight { get { return Engine.ScreenHeight; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = transform.position, direction = Vector3.forward, m_FromPointer = true };
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public enum FFTWindow
	{
		Triangle
	}

	public class AudioSource : Behaviour
	{
		float m_StartTime = -1f;
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;

		public void Play()
		{
			m_StartTime = Engine.RealTime;
			Engine.Print("sound: " + name + (clip != null ? " " + clip.name : string.Empty) + " pitch " + pitch.ToString("0.00") + " volume " + volume.ToString("0.00"));
		}

		public void Stop() { m_StartTime = -1f; }

		public float time { get { return m_StartTime < 0f ? 0f : Engine.RealTime - m_StartTime; } }

		public bool isPlaying { get { return m_StartTime >= 0f && clip != null && time < clip.length / Math.Max(0.01f, Math.Abs(pitch)); } }

		/// <summary>
		/// Blank clips are silent: the spectrum is all zeros.
		/// </summary>
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			Array.Clear(samples, 0, samples.Length);
		}
	}
}
