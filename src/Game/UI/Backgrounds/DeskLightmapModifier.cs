using UnityEngine;

namespace Assets.Game.UI.Backgrounds
{
	/// <summary>
	/// It can manipulate bake texture of room material. actually it changes desk's baketexture more correctly.
	/// Because desk only affected by baked lightmaps.
	/// </summary>
	class DeskLightmapModifier : MonoBehaviour
	{
		const string BakeTextureKey = "_node_6392";
		public GameObject bg_desk;

		[Header("Lightmaps")]
		public Texture deskTextureWithField;
		public Texture deskTextureWithoutField;

		BiDictionaryOneToOne<DeskLightmapType, Texture> deskLightmapTable;

		Renderer deskRenderer;

		[SerializeField]
		DeskLightmapType mode;

		void Awake()
		{
			// Texture lookups run both ways: mode to texture when setting, texture to mode when
			// reading back the current state.
			var comparer = ObralinUtils.EnumComparer<DeskLightmapType>.Instance;
			deskLightmapTable = new BiDictionaryOneToOne<DeskLightmapType, Texture>(comparer);
			deskLightmapTable.Add(DeskLightmapType.WithoutField, deskTextureWithoutField);
			deskLightmapTable.Add(DeskLightmapType.WithField, deskTextureWithField);

			deskRenderer = bg_desk.GetComponent<Renderer>();
			// Applies the serialized mode at startup so the desk starts with the lightmap picked
			// in the inspector.
			SetDeskLightmap(mode);
		}

		/// <summary>
		/// desk's bake texture is different if field is opened.
		/// </summary>
		/// <value>The type of the current desk lightmap.</value>
		public DeskLightmapType CurrentDeskLightmap
		{
			get
			{
				// Reading renderer.material makes a per-renderer material instance.
				if (!deskRenderer.material.HasProperty(BakeTextureKey))
				{
					Debug.LogErrorFormat("{0} is not valid material property", BakeTextureKey);
				}
				Texture foundTexture = deskRenderer.material.GetTexture(BakeTextureKey);
				// Returns the mode mapped to whatever texture is on the material, so a texture not
				// in the table gives no matching mode.
				return deskLightmapTable.GetBySecond(foundTexture);
			}
		}

		/// <summary>
		/// Sets the desk lightmap.
		/// </summary>
		/// <param name="mode">Mode.</param>
		public void SetDeskLightmap(DeskLightmapType mode)
		{
			if (!deskRenderer.material.HasProperty(BakeTextureKey))
			{
				Debug.LogErrorFormat("{0} is not valid material property", BakeTextureKey);
			}

			Texture targetTexture = deskLightmapTable.GetByFirst(mode);
			// The current texture is read from the shared material, so the instance is only
			// touched when a change is needed.
			Texture currentTexture = deskRenderer.sharedMaterial.GetTexture(BakeTextureKey);
			if (currentTexture != targetTexture)
			{
				deskRenderer.material.SetTexture(BakeTextureKey, targetTexture);
			}
		}
	}
}
