/*
 * Switches the desk renderer's material among three assigned materials, picked by a
 * DeskLightmapType value used as an array index.
 */
using System;
using Vexe.Runtime.Types;
using UnityEngine;

namespace Assets.Game.UI.Backgrounds
{
	[DefineCategory("material", Pattern = @"^mtl_")]
	class RoomBackground : BaseBehaviour
	{
		[Flags]
		public enum DeskLightmapType
		{
			Blank = 0,
			Half = 1 << 0,
			Full = 1 << 1,
		}

		class DeskLightmapTypeExtension : Assets.QuaneRio.EnumExtensions<DeskLightmapType>
		{
			
		}
		public Material mtl_blank;
		public Material mtl_half;
		public Material mtl_full;

		public Renderer renderer_desk;

		private Material[] _materials;
		private Material[] DeskLightmapMaterials
		{
			get
			{
				int count = DeskLightmapTypeExtension.TotalCount;
				// The array is rebuilt when it doesn't exist yet or its length differs from
				// DeskLightmapTypeExtension.TotalCount.
				if (_materials == null || _materials.Length != count)
				{
					_materials = new Material[count];
					_materials[0] = mtl_blank;
					_materials[1] = mtl_half;
					_materials[2] = mtl_full;
				}
				return _materials;
			}
		}

		public void SetDeskLightmap(DeskLightmapType t)
		{
			// The enum value is used directly as the index. Only single values map to the three
			// slots: Blank 0, Half 1, Full (1 << 1) 2.
			var mtl = DeskLightmapMaterials[(int)t];
			renderer_desk.material = mtl;
		}
	}
}
