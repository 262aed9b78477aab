// Stand-in for the Unity engine's built-in components and assets that the game touches: Camera, colliders, MeshFilter,
// textures, materials and audio. Nothing is drawn or heard: they hold their values.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// Orthographic, one unit a pixel, centred on the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + new Vector3(position.x - pixelWidth / 2f, position.y - pixelHeight / 2f, position.z);
		}
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
	}

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		byte[] data = new byte[0];

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Keeps the file's bytes; nothing is decoded.
		public bool LoadImage(byte[] bytes)
		{
			data = bytes;
			return bytes != null && bytes.Length > 0;
		}

		public byte[] GetRawTextureData() { return data; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
	}
}
