// Stands in for the Unity engine: cameras, renderers, materials, textures, meshes and particle systems. They keep
// the values the scripts give them and draw nothing.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Depth = 3,
		Nothing = 4
	}

	public sealed class Camera : Behaviour
	{
		public CameraClearFlags clearFlags { get; set; }

		// No projection is kept: a fixed front view centred on the camera, 100 pixels a unit, z = distance ahead.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(Screen.width / 2f + (position.x - eye.x) * 100f, Screen.height / 2f + (position.y - eye.y) * 100f, position.z - eye.z);
		}
	}

	public class Renderer : Component
	{
		public Material[] materials { get; set; } = new Material[0];
	}

	public class Material : Object
	{
		internal Material()
		{
		}

		public Texture mainTexture { get; set; }

		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
	}

	public class Texture : Object
	{
		internal Texture()
		{
		}
	}

	public sealed class Mesh : Object
	{
	}

	public sealed class ParticleSystem : Component
	{
		internal bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
