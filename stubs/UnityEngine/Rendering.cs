// Stand-in for Unity's rendering assets and renderers: Texture, Texture2D, Sprite, Material, Renderer, RenderSettings.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Sprite : Object { }

	public class Material : Object
	{
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();

		internal Material() { }
		internal Material Copy()
		{
			Material m = new Material { name = name, mainTexture = mainTexture };
			m.colors = new Dictionary<string, Color>(colors);
			return m;
		}

		public Texture mainTexture;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string property, Color value) { colors[property] = value; }
		public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
	}

	public class Renderer : Component
	{
		private Material[] mMaterials;
		// Like Unity's, a renderer's materials are its own copies once the code touches them (a clone gets new ones).
		[System.NonSerialized] private bool own;

		public bool enabled = true;
		/// <summary>A unit box at the object, scaled with it (the absent mesh).</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		/// <summary>One blank material unless the host sets more.</summary>
		public Material[] materials
		{
			get
			{
				if (mMaterials == null) { mMaterials = new Material[] { new Material { name = name } }; own = true; }
				if (!own)
				{
					Material[] mine = new Material[mMaterials.Length];
					for (int i = 0; i < mine.Length; i++) mine[i] = mMaterials[i] == null ? null : mMaterials[i].Copy();
					mMaterials = mine;
					own = true;
				}
				return mMaterials;
			}
			set { mMaterials = value; own = true; }
		}
		public Material material
		{
			get { Material[] m = materials; return m.Length == 0 ? null : m[0]; }
			set { if (materials.Length == 0) mMaterials = new Material[1]; mMaterials[0] = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public static class RenderSettings
	{
		public static Color fogColor = Color.white;
		public static Color ambientLight = Color.white;
		/// <summary>The scene's skybox: a blank material.</summary>
		public static Material skybox = new Material { name = "skybox" };
	}
}
