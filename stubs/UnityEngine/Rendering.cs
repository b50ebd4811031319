// Stand-in for the Unity 4 engine: cameras, lights, renderers, particles, meshes, materials and textures (values kept, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public Color backgroundColor = new Color( 0.19f, 0.3f, 0.47f, 0f );
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		// Unity 4 (obsolete) name of farClipPlane.
		public float far
		{
			get { return farClipPlane; }
			set { farClipPlane = value; }
		}

		/// <summary>
		/// The whole screen's size in this stub; the engine gives the size of the camera's viewport
		/// rect, which equals the screen only for a full-screen rect.
		/// </summary>
		public int pixelWidth { get { return Screen.width; } }

		public int pixelHeight { get { return Screen.height; } }

		// A pinhole camera looking down its forward axis; the ray starts on the near plane.
		public Ray ScreenPointToRay( Vector3 position )
		{
			float tanHalf = Mathf.Tan( fieldOfView * 0.5f * Mathf.Deg2Rad );
			float aspect = (float)pixelWidth / pixelHeight;
			Vector3 local = new Vector3( ( 2f * position.x / pixelWidth - 1f ) * tanHalf * aspect, ( 2f * position.y / pixelHeight - 1f ) * tanHalf, 1f );
			Vector3 direction = transform.rotation * local;
			return new Ray( transform.position + direction * nearClipPlane, direction );
		}
	}

	public class Light : Behaviour
	{
	}

	public class Renderer : Component
	{
		private Material m_Material;
		private bool m_MaterialIsOwn;
		private Material[] m_Materials;

		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public bool useLightProbes;
		public Transform lightProbeAnchor;

		// The renderer's own copy of its material, made on first use as the engine does.
		public Material material
		{
			get
			{
				if ( !m_MaterialIsOwn )
				{
					m_Material = m_Material != null ? new Material( m_Material ) : new Material();
					m_MaterialIsOwn = true;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_MaterialIsOwn = false;
			}
		}

		public Material sharedMaterial
		{
			get { return m_Material; }
			set
			{
				m_Material = value;
				m_MaterialIsOwn = false;
			}
		}

		internal override void OnCloned( Component original )
		{
			m_MaterialIsOwn = false;
		}

		public Material[] materials
		{
			// Once an array has been set, this stub hands back that same array with the same
			// Material objects, so edits to it reach the renderer; the engine returns a new array
			// of instanced copies on each get.
			get { return m_Materials != null ? m_Materials : new Material[] { material }; }
			set
			{
				m_Materials = value;
				m_Material = value != null && value.Length > 0 ? value[0] : null;
				m_MaterialIsOwn = false;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public bool autodestruct;
	}

	public class ParticleSystem : Component
	{
		private bool m_Playing;

		/// <summary>
		/// Never advanced by this stub while playing; in the engine it is the playback position in
		/// seconds.
		/// </summary>
		public float time { get; set; }

		public bool isPlaying { get { return m_Playing; } }

		/// <summary>
		/// Starts only this system: the engine's Play and Stop also act on child particle systems
		/// by default, which this stub does not, and no particles are simulated.
		/// </summary>
		public void Play()
		{
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}

	// Legacy particles: nothing is emitted.
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;

		public void Emit()
		{
		}
	}

	public class Projector : Behaviour
	{
		public Material material;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public sealed class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private int[] m_Triangles = new int[0];
		private Vector2[] m_Uv = new Vector2[0];
		private Vector4[] m_Tangents = new Vector4[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public int[] triangles
		{
			get { return (int[])m_Triangles.Clone(); }
			set { m_Triangles = value != null ? (int[])value.Clone() : new int[0]; }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		public Vector4[] tangents
		{
			get { return (Vector4[])m_Tangents.Clone(); }
			set { m_Tangents = value != null ? (Vector4[])value.Clone() : new Vector4[0]; }
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Triangles = new int[0];
			m_Uv = new Vector2[0];
			m_Tangents = new Vector4[0];
		}

		// Nothing is rendered, so bounds and normals are not kept.
		public void RecalculateBounds()
		{
		}

		public void RecalculateNormals()
		{
		}
	}

	// Shader properties are kept by name.
	public class Material : Object
	{
		private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
		private Dictionary<string, Matrix4x4> m_Matrices = new Dictionary<string, Matrix4x4>();

		public Material()
		{
		}

		public Material( Material source )
		{
			name = source.name;
			CopyFrom( source );
		}

		internal override void OnObjectCloned( Object original )
		{
			CopyFrom( (Material)original );
		}

		private void CopyFrom( Material source )
		{
			m_Colors = new Dictionary<string, Color>( source.m_Colors );
			m_Textures = new Dictionary<string, Texture>( source.m_Textures );
			m_Offsets = new Dictionary<string, Vector2>( source.m_Offsets );
			m_Scales = new Dictionary<string, Vector2>( source.m_Scales );
			m_Matrices = new Dictionary<string, Matrix4x4>( source.m_Matrices );
		}

		public Color color
		{
			get { return GetColor( "_Color" ); }
			set { SetColor( "_Color", value ); }
		}

		public Texture mainTexture
		{
			get { return GetTexture( "_MainTex" ); }
			set { SetTexture( "_MainTex", value ); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset( "_MainTex" ); }
			set { SetTextureOffset( "_MainTex", value ); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale( "_MainTex" ); }
			set { SetTextureScale( "_MainTex", value ); }
		}

		public void SetColor( string propertyName, Color color )
		{
			m_Colors[propertyName] = color;
		}

		public Color GetColor( string propertyName )
		{
			Color c;
			return m_Colors.TryGetValue( propertyName, out c ) ? c : Color.white;
		}

		public void SetTexture( string propertyName, Texture texture )
		{
			m_Textures[propertyName] = texture;
		}

		public Texture GetTexture( string propertyName )
		{
			Texture t;
			return m_Textures.TryGetValue( propertyName, out t ) ? t : null;
		}

		public void SetTextureOffset( string propertyName, Vector2 offset )
		{
			m_Offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset( string propertyName )
		{
			Vector2 v;
			return m_Offsets.TryGetValue( propertyName, out v ) ? v : Vector2.zero;
		}

		public void SetTextureScale( string propertyName, Vector2 scale )
		{
			m_Scales[propertyName] = scale;
		}

		public Vector2 GetTextureScale( string propertyName )
		{
			Vector2 v;
			return m_Scales.TryGetValue( propertyName, out v ) ? v : Vector2.one;
		}

		public void SetMatrix( string propertyName, Matrix4x4 matrix )
		{
			m_Matrices[propertyName] = matrix;
		}

		public Matrix4x4 GetMatrix( string propertyName )
		{
			Matrix4x4 m;
			return m_Matrices.TryGetValue( propertyName, out m ) ? m : Matrix4x4.identity;
		}
	}

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public int width { get { return m_Width; } }

		public int height { get { return m_Height; } }
	}

	public sealed class Texture2D : Texture
	{
		internal Texture2D()
		{
		}

		public Texture2D( int width, int height )
		{
			m_Width = width;
			m_Height = height;
		}
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color( 0.5f, 0.5f, 0.5f, 1f );
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
	}

	// Editor drawing: nothing happens.
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine( Vector3 from, Vector3 to )
		{
		}

		public static void DrawSphere( Vector3 center, float radius )
		{
		}

		public static void DrawCube( Vector3 center, Vector3 size )
		{
		}

		public static void DrawIcon( Vector3 center, string name )
		{
		}
	}
}
