/*
 * Rebuilds the render meshes of a tile map, one mesh per chunk of each layer. Build walks every
 * non-empty layer's grid of chunks and hands each chunk that needs work to BuildForChunk. Unless
 * forced, a chunk needs work only when its sprite or color chunk is dirty. BuildForChunk fills
 * shared static vertex, color and uv lists, plus one index list per material, then copies them
 * into reusable static arrays and assigns them to the chunk's mesh. Because every call shares
 * these static buffers, calls must not overlap.
 */
using System.Collections.Generic;

namespace tk2dRuntime.TileMap
{
	/// <summary>
	/// This class builds meshes needed for rendering for tilemap and editor.
	/// </summary>
	public static class RenderMeshBuilder
	{
		/// <summary>
		/// Scratch lists that are reused across calls. BuildForChunk clears them before filling
		/// them and again after copying them out.
		/// </summary>
		static List<UnityEngine.Vector3> s_verticesBuffer = new List<UnityEngine.Vector3>();
		static List<UnityEngine.Color> s_colorBuffer = new List<UnityEngine.Color>();
		static List<UnityEngine.Vector2> s_uvsBuffer = new List<UnityEngine.Vector2>();
		/// <summary>
		/// Pool of index lists. BuildForChunk takes one list per material, and only lists that end
		/// up as submeshes are enqueued again.
		/// </summary>
		static Queue<List<int>> s_indicesBuffer = new Queue<List<int>>();

		/// <summary>
		/// These arrays only grow, so their length can exceed the current list count.
		/// </summary>
		static UnityEngine.Vector3[] s_verticesArrayBuffer = new UnityEngine.Vector3[0];
		static UnityEngine.Color[] s_colorArrayBuffer = new UnityEngine.Color[0];
		static UnityEngine.Vector2[] s_uvsArrayBuffer = new UnityEngine.Vector2[0];
		static int[] s_indicesArrayBuffer = new int[0];

		/// <summary>
		/// Returns a pooled list that has been emptied, or a new list when the pool is empty.
		/// </summary>
		static List<int> DequeueIndicesBuffer()
		{
			if (s_indicesBuffer.Count > 0)
			{
				List<int> indicesBuffer = s_indicesBuffer.Dequeue();
				indicesBuffer.Clear();
				return indicesBuffer;
			}
			else
			{
				return new List<int>();
			}
		}

		/// <summary>
		/// Grows dest to at least src.Count and then copies. For example, dest length 4 with 6
		/// items is resized to 6. A longer dest keeps its old values past src.Count.
		/// </summary>
		static void CopyTo<T>(List<T> src, ref T[] dest)
		{
			if (dest.Length < src.Count) System.Array.Resize(ref dest, src.Count);
			src.CopyTo(dest);
		}

		// Builds meshes for a single chunk that is known to be non-empty.
		public static void BuildForChunk (tk2dTileMap tileMap, SpriteChunk chunk, ColorChunk colorChunk, bool useColor, bool skipPrefabs, int baseX, int baseY)
		{
			s_verticesBuffer.Clear();
			s_colorBuffer.Clear();
			s_uvsBuffer.Clear();

			List<UnityEngine.Vector3> vertices = s_verticesBuffer;
			List<UnityEngine.Color> colors = s_colorBuffer;
			List<UnityEngine.Vector2> uvs = s_uvsBuffer;

			int[] spriteIds = chunk.spriteIds;
			UnityEngine.Vector3 tileSize = tileMap.data.tileSize;
			int numSpriteDefinitions = tileMap.SpriteCollectionInst.spriteDefinitions.Length;
			UnityEngine.Object[] tilePrefabs = tileMap.data.tilePrefabs;

			// use first valid tile to check normals
			tk2dSpriteDefinition eximpleTileDef = tileMap.SpriteCollectionInst.FirstValidDefinition;
			// Normals are recalculated at the end only when the first valid definition carries
			// normals.
			bool shouldCreateNormals = (eximpleTileDef != null && eximpleTileDef.normals != null && eximpleTileDef.normals.Length > 0);

			// The default color is chosen before useColor can be turned off, so a layer that uses
			// color but has no colors in this chunk still gets the channel's clearColor.
			UnityEngine.Color32 defaultColor = (UnityEngine.Color32)((useColor && tileMap.ColorChannel != null)?tileMap.ColorChannel.clearColor:UnityEngine.Color.white);
			if (colorChunk == null || colorChunk.colors.Length == 0)
			{
				useColor = false;
			}

			int yStart, yEnd, yStep;
			int xStart, xEnd, xStep;
			// The loops below compare with !=, so the bounds and steps chosen for the sort method
			// must land exactly on the end values.
			BuilderUtil.GetLoopOrder(tileMap.data.sortMethod, tileMap.partitionSizeX, tileMap.partitionSizeY, out xStart, out xEnd, out xStep, out yStart, out yEnd, out yStep);

			float diagonalOffsetX = 0.0f;
			float diagonalOffsetY = 0.0f;
			tileMap.data.GetTileOffset(out diagonalOffsetX, out diagonalOffsetY);

			List<int>[] indicesLists = new List<int>[tileMap.SpriteCollectionInst.materials.Length];
			for (int i = 0; i < indicesLists.Length; ++i)
			{
				indicesLists[i] = DequeueIndicesBuffer();
			}

			// Each tile samples the colors at its four corners, so the color grid has one more
			// column than there are tiles. For example, partitionSizeX 32 gives width 33, and tile
			// (x,y) reads y*33+x, y*33+x+1, (y+1)*33+x and (y+1)*33+x+1.
			int width = tileMap.partitionSizeX + 1; // color chunk actual width

			for (int y = yStart; y != yEnd; y += yStep)
			{
				// Odd rows, counted from the map origin through baseY, shift by diagonalOffsetX
				// tile widths. Even rows do not shift. For example, baseY+y = 5 gives the full
				// offset.
				float diagonalOffset = ((baseY + y) & 0x1) * diagonalOffsetX;

				for (int x = xStart; x != xEnd; x += xStep)
				{
					// Sprite ids are stored row-major, with rows of partitionSizeX entries.
					int currRawTile = spriteIds[y * tileMap.partitionSizeX + x];
					int currTile = BuilderUtil.GetTileFromRawTile(currRawTile);
					bool flipH = BuilderUtil.IsRawTileFlagSet(currRawTile, tk2dTileFlags.FlipX);
					bool flipV = BuilderUtil.IsRawTileFlagSet(currRawTile, tk2dTileFlags.FlipY);
					bool rot90 = BuilderUtil.IsRawTileFlagSet(currRawTile, tk2dTileFlags.Rot90);

					UnityEngine.Vector3 pos = new UnityEngine.Vector3(tileSize.x * (x + diagonalOffset), tileSize.y * y, 0);

					// Skip if no sprite exists
					if (currTile < 0 || currTile >= numSpriteDefinitions) continue;

					// When skipPrefabs is set, tiles that have a prefab assigned get no geometry.
					if (skipPrefabs && tilePrefabs[currTile]) continue;

					// Construct geometry for the tile
					tk2dSpriteDefinition spriteDef = tileMap.SpriteCollectionInst.spriteDefinitions[currTile];
					// The sprite's indices are relative to its own vertices, so they are offset by
					// the number of vertices already added.
					int baseVertexIndex = vertices.Count;

					for (int j = 0; j < spriteDef.positions.Length; ++j)
					{
						UnityEngine.Vector3 tileVert = BuilderUtil.ApplySpriteVertexTileFlags(tileMap, spriteDef, spriteDef.positions[j], flipH, flipV, rot90);

						if (useColor)
						{
							var color00 = colorChunk.colors[y * width + x];
							var color01 = colorChunk.colors[y * width + (x + 1)];
							var color10 = colorChunk.colors[(y + 1) * width + x];
							var color11 = colorChunk.colors[(y + 1) * width + (x + 1)];

							// Interpolate assuming dx,dy are in the range 0..1
							// Figure out dx,dy
							UnityEngine.Vector3 p0 = tileVert - spriteDef.untrimmedBoundsData[0];
							// Subtracting untrimmedBoundsData[0] and adding half a tile maps the
							// vertex into 0..tileSize. For example, with tileSize.x 1, a vertex
							// 0.25 left of untrimmedBoundsData[0] gives p.x 0.25, so dx is 0.25.
							// Clamp01 pins vertices outside the tile to the edge colors.
							UnityEngine.Vector3 p = p0  + tileMap.data.tileSize * 0.5f;
							float dx = UnityEngine.Mathf.Clamp01(p.x / tileMap.data.tileSize.x);
							float dy = UnityEngine.Mathf.Clamp01(p.y / tileMap.data.tileSize.y);

							// Do bilerp between color00, color01, etc.
							UnityEngine.Color finalColor = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(color00, color01, dx), UnityEngine.Color.Lerp(color10, color11, dx), dy);

							colors.Add(finalColor);
						}
						else
						{
							colors.Add(defaultColor);
						}

						vertices.Add(pos + tileVert);
						uvs.Add(spriteDef.uvs[j]);
					}

					// A single flip mirrors the tile and reverses triangle winding, so the index
					// order is reversed to restore it. Two flips cancel each other.
					bool invertOrder = false;
					if (flipH) invertOrder = !invertOrder;
					if (flipV) invertOrder = !invertOrder;
					// Indices are collected per material so that each material can become its own
					// submesh.
					List<int> currIndices = indicesLists[spriteDef.materialId];
					for (int j = 0; j < spriteDef.indices.Length; ++j)
					{
						int idx = invertOrder ? (spriteDef.indices.Length - 1 - j) : j;
						currIndices.Add(baseVertexIndex + spriteDef.indices[idx]);
					}
				}
			}

			// get mesh from chunk
			if (chunk.mesh == null) 
			{
				chunk.mesh = tk2dUtil.CreateMesh();
			}

			// start building the mesh for this particular chunk
			CopyTo(vertices, ref s_verticesArrayBuffer);
			CopyTo(uvs, ref s_uvsArrayBuffer);
			CopyTo(colors, ref s_colorArrayBuffer);

			chunk.mesh.vertices = s_verticesArrayBuffer;
			chunk.mesh.uv = s_uvsArrayBuffer;
			chunk.mesh.colors = s_colorArrayBuffer;
			vertices.Clear();
			colors.Clear();
			uvs.Clear();

			// Submeshes are compacted to only the materials that received indices. For example,
			// with materials 0, 1 and 2 and indices only for 0 and 2, submesh 0 uses material 0
			// and submesh 1 uses material 2.
			List<UnityEngine.Material> usedMaterials = new List<UnityEngine.Material>();
			int sourceMatId = 0;
			int destMatId = 0;

			foreach (List<int> l in indicesLists)
			{
				// add material only if there are indices
				if (l.Count > 0)
				{
					usedMaterials.Add(tileMap.SpriteCollectionInst.materialInsts[sourceMatId]);
					destMatId++;
				}
				sourceMatId++;
			}

			if (destMatId > 0)
			{
				chunk.mesh.subMeshCount = destMatId;
				chunk.gameObject.renderer.materials = usedMaterials.ToArray();
				destMatId = 0;
				foreach (List<int> l in indicesLists)
				{
					if (l.Count > 0)
					{
						CopyTo(l, ref s_indicesArrayBuffer);

						// clear the rest of the buffer
						for (int idx = l.Count; idx < s_indicesArrayBuffer.Length; ++idx)
						{
							// Entries past this list's count are zeroed so that indices left by a
							// longer earlier list are not used in this submesh.
							s_indicesArrayBuffer[idx] = 0;
						}

						chunk.mesh.SetTriangles(s_indicesArrayBuffer, destMatId);
						// The list goes back to the pool only after its contents have been copied
						// into the mesh.
						s_indicesBuffer.Enqueue(l);
						destMatId++;
					}
				}
			}

			// Bounds are recomputed after the new vertices are set.
			chunk.mesh.RecalculateBounds();
			if (shouldCreateNormals) chunk.mesh.RecalculateNormals();

			UnityEngine.MeshFilter meshFilter = chunk.gameObject.GetComponent<UnityEngine.MeshFilter>();
			meshFilter.sharedMesh = chunk.mesh;
		}

		/// <summary>
		/// Builds a complete refresh of the rendered mesh.
		/// This is an expensive operation, and should be invoked sparingly.
		/// </summary>
		public static void Build(tk2dTileMap tileMap, bool editMode, bool forceBuild)
		{
			// Never skip prefabs in edit mode
			bool skipPrefabs = !editMode;

			// Only rebuild dirty chunks unless forced
			bool showColliders = !forceBuild;

			int numLayers = tileMap.data.NumLayers;
			for (int layer = 0; layer < numLayers; ++layer)
			{
				Layer currentLayer = tileMap.Layers[layer];
				if (currentLayer.IsEmpty)
					continue;

				LayerInfo layerInfo = tileMap.data.Layers[layer];

				// A layer uses color only when the color channel has data and the layer enables
				// color.
				bool useColor = (!tileMap.ColorChannel.IsEmpty && tileMap.data.Layers[layer].useColor);

				int numRows = currentLayer.numRows;
				int numColumns = currentLayer.numColumns;
				int partitionSizeX = currentLayer.divX;
				int partitionSizeY = currentLayer.divY;

				bool useSortingLayers = tileMap.data.useSortingLayers;

				// Build render meshes for this layer
				for (int y = 0; y < numRows; ++y)
				{
					// The chunk's origin in tiles, which BuildForChunk uses for the odd-row
					// offset.
					int baseY = y * partitionSizeY;
					for (int x = 0; x < numColumns; ++x)
					{
						int baseX = x * partitionSizeX;

						SpriteChunk spriteChunk = currentLayer.GetChunk(x, y);
						ColorChunk colorChunk = tileMap.ColorChannel.GetChunk(x, y);
						bool colorChunkUpdated = (colorChunk != null && colorChunk.Dirty);

						// When showColliders is true (forceBuild false), a chunk is skipped if
						// neither its sprite chunk nor its color chunk is dirty.
						if (showColliders && 
							!(colorChunkUpdated || spriteChunk.Dirty))
						{
							continue;
						}

						// Clear mesh if it exists
						if (spriteChunk.mesh != null)
						{
							// The mesh is cleared before the empty check, so a chunk that has
							// become empty loses its old geometry.
							spriteChunk.mesh.Clear();
						}

						if (spriteChunk.IsEmpty)
						{
							continue;
						}

						// In edit mode a mesh is always built. In play mode it is built only for
						// layers without skipMeshGeneration.
						if (editMode || (!editMode && !layerInfo.skipMeshGeneration))
						{
							BuildForChunk(tileMap, spriteChunk, colorChunk, useColor, skipPrefabs, baseX, baseY);

							if (useSortingLayers && spriteChunk.gameObject)
							{
								UnityEngine.Renderer r = spriteChunk.gameObject.renderer;
								if (r != null)
								{
									r.sortingLayerName = layerInfo.sortingLayerName;
									r.sortingOrder = layerInfo.sortingOrder;
								}
							}
						}

						if (spriteChunk.mesh != null)
						{
							// TouchMesh runs for any chunk that has a mesh, even when generation
							// was skipped.
							tileMap.TouchMesh(spriteChunk.mesh);
						}
					}
				}
			}
		}
	}
}
