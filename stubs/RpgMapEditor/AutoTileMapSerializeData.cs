// Stand-in for AutoTileMapSerializeData (CreativeSpore RpgMapEditor): a map's size and its tile layers as plain serialisable data.
using System;
using System.Collections.Generic;

namespace CreativeSpore.RpgMapEditor
{
	[Serializable]
	public class AutoTileMapSerializeData
	{
		/// <summary>One layer of tile ids, row after row from the top-left cell; -1 = no tile.</summary>
		[Serializable]
		public class TileLayer
		{
			public string Name = string.Empty;
			public eLayerType LayerType = eLayerType.Ground;
			public int[] Tiles = new int[0];
		}

		public int TileMapWidth;
		public int TileMapHeight;
		/// <summary>Layers from the bottom one up.</summary>
		public List<TileLayer> TileData = new List<TileLayer>();
	}
}
