/*
 * Draws an overview map as a grid of mesh blocks, where each map cell is one quad whose four
 * vertex colours act as a pixel. In Awake, OverlookView clones its material, splits the width by
 * height cells into blocks of blockWidth by blockHeight, and places each block through the skewed
 * GridToLocal mapping. Each block keeps a colour buffer that Plot and Clear write to. Writers get
 * a Manipulator from Manipulate, plot or clear through it, and disposing it pushes the buffered
 * colours of every block into the meshes.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;

namespace President.Grid
{
	/// <summary>
	/// 全体マップ表示用分割ブロック
	/// </summary>
	public class OverlookBlock : MonoBehaviour
	{
		/// <summary>
		/// Two triangles per quad, built from its vertices in the order bottom-left, bottom-right,
		/// top-left, top-right.
		/// </summary>
		int[] triangleTable = new int[] {
			0, 1, 2, 2, 1, 3,
		};

		/// <summary>parent view</summary>
		public OverlookView parent { get; private set; }
		/// <summary>isDirty</summary>
		public bool isDirty { get; private set; }

		/// <summary>
		/// Holds four colours per cell, one per vertex. Each starts as white with alpha 0, which is
		/// transparent.
		/// </summary>
		Color[] m_colorBuffer = null;
		Mesh m_mesh = null;

		/// <summary>
		/// init
		/// </summary>
		public void Initialize(OverlookView parent)
		{
			gameObject.layer = parent.gameObject.layer;
			this.parent = parent;
			// For example, a 10 by 10 block needs 400 entries.
			m_colorBuffer = new Color[parent.blockWidth * parent.blockHeight * 4];
			for (var i = 0;  i < m_colorBuffer.Length; ++i) {
				m_colorBuffer[i] = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			}
			var renderer = gameObject.AddComponent<MeshRenderer>();
			renderer.sharedMaterial = parent.material;

			// CreateMesh is the factory here, and it reads parent and m_colorBuffer, so both must
			// be set before this call.
			m_mesh = MeshCache.Acquire(parent.blockWidth, parent.blockHeight, CreateMesh);
			gameObject.AddComponent<MeshFilter>().sharedMesh = m_mesh;
		}

		/// <summary>
		/// create mesh
		/// </summary>
		Mesh CreateMesh() {
			var vertices = new List<Vector3>();
			var uv = new List<Vector2>();
			var triangles = new List<int>();
			var mesh = new Mesh();

			var offset = 0;
			// X is the outer loop and y the inner, so cell (i, j) starts at vertex (blockHeight*i
			// + j)*4. Plot uses the same index.
			for (var i = 0; i < parent.blockWidth; ++i) {
				for (var j = 0; j < parent.blockHeight; ++j) {
					// Positions are relative to the block's own origin, because the block's
					// localPosition already carries its grid offset.
					vertices.Add(parent.GridToLocal(new Vector3(i + 0, j + 0, 0.0f)));
					vertices.Add(parent.GridToLocal(new Vector3(i + 1, j + 0, 0.0f)));
					vertices.Add(parent.GridToLocal(new Vector3(i + 0, j + 1, 0.0f)));
					vertices.Add(parent.GridToLocal(new Vector3(i + 1, j + 1, 0.0f)));
					uv.Add(new Vector2(0.0f, 0.0f));
					uv.Add(new Vector2(1.0f, 0.0f));
					uv.Add(new Vector2(0.0f, 1.0f));
					uv.Add(new Vector2(1.0f, 1.0f));
					for (var k = 0; k < 6; ++k) {
						triangles.Add(triangleTable[k] + offset);
					}
					offset += 4;
				}
			}

			mesh.vertices = vertices.ToArray();
			mesh.colors = m_colorBuffer;
			mesh.uv = uv.ToArray();
			mesh.triangles = triangles.ToArray();
			return mesh;
		}

		/// <summary>
		/// clear
		/// </summary>
		public void Clear() {
			// Clear leaves isDirty unchanged, so the cleared colours reach the mesh on Commit only
			// if the block has been plotted before.
			for (var i = 0;  i < m_colorBuffer.Length; ++i) {
				m_colorBuffer[i] = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			}
		}

		/// <summary>
		/// plot
		/// </summary>
		public void Plot(int x, int y, Color color) {
			// With blockHeight 10, cell (3, 4) gives (30 + 4)*4 = 136, so entries 136 to 139 are
			// written.
			var index = (parent.blockHeight * x + y) * 4;
			m_colorBuffer[index + 0] = color;
			m_colorBuffer[index + 1] = color;
			m_colorBuffer[index + 2] = color;
			m_colorBuffer[index + 3] = color;
			isDirty = true;
		}

		/// <summary>
		/// update mesh
		/// </summary>
		public void Commit() {
			// isDirty is never set back to false, so once a block has been plotted, every later
			// Commit uploads the whole buffer again.
			if (isDirty) {
				m_mesh.colors = m_colorBuffer;
			}
		}
	}

	/// <summary>
	/// 全体マップ表示用ビュー
	/// </summary>
	public class OverlookView : MonoBehaviour
	{
		/// <summary>操作用クラス</summary>
		public class Manipulator : System.IDisposable
		{
			OverlookView m_view = null;
			
			/// <summary>コンストラクタ</summary>
			public Manipulator(OverlookView view) {
				m_view = view;
			}
			
			/// <summary>update mesh</summary>
			void System.IDisposable.Dispose() {
				// Plotted colours become visible only here, when the Manipulator is disposed, for
				// example at the end of a using block.
				foreach (var block in m_view.blocks) {
					block.Commit();
				}
			}
			
			/// <summary>plot pixel</summary>
			public void Plot(Vector2 pos, Color color) {
				// The int cast applies before the division. With 10 by 10 blocks, position (23.7,
				// 5) selects block (2, 0) and local cell (3, 5). Positions beyond the block grid
				// make the array index throw.
				var x = (int)pos.x / m_view.blockWidth;
				var y = (int)pos.y / m_view.blockHeight;
				var block = m_view.blocks[x, y];
				block.Plot((int)pos.x % m_view.blockWidth, (int)pos.y % m_view.blockHeight, color);
			}
			
			/// <summary>clear map</summary>
			public void Clear() {
				m_view.Clear();
			}
		}

		/// <summary>material</summary>
		[SerializeField] Material m_material = null;
		/// <summary>background</summary>
		[SerializeField] MeshRenderer m_bg = null;

		OverlookBlock[,] m_blocks = null;

		/// <summary>寸法X</summary>
		[SerializeField] Vector2 m_offsetX = new Vector2(50, 25) * 0.1f;
		/// <summary>寸法Y</summary>
		[SerializeField] Vector2 m_offsetY = new Vector2(50, -25) * 0.1f;
		/// <summary>width</summary>
		[SerializeField] int m_width = 50;
		/// <summary>height</summary>
		[SerializeField] int m_height = 50;
		/// <summary>block width</summary>
		[SerializeField] int m_blockWidth = 10;
		/// <summary>block height</summary>
		[SerializeField] int m_blockHeight = 10;

		/// <summary>寸法X</summary>
		public Vector2 offsetX { get { return m_offsetX; } }
		/// <summary>寸法Y</summary>
		public Vector2 offsetY { get { return m_offsetY; } }
		/// <summary>blockWidth</summary>
		public int blockWidth { get { return m_blockWidth; } }
		/// <summary>blockHeight</summary>
		public int blockHeight { get { return m_blockHeight; } }
		/// <summary>material</summary>
		public Material material { get { return m_material; } }
		/// <summary>blocks</summary>
		public OverlookBlock[,] blocks { get { return m_blocks; } }

		public void Awake() {
			// material instance
			m_material = Instantiate(m_material) as Material;
			// The material is cloned before any block is created, so the background and every
			// block share this instance instead of the asset.
			m_bg.sharedMaterial = m_material;

			// init
			var blockNumX = (int)Mathf.Ceil((float)m_width / (float)m_blockWidth);
			// Ceil rounds up so a partial last block still exists. For example, a width of 55 with
			// blocks of 10 gives 6 blocks.
			var blockNumY = (int)Mathf.Ceil((float)m_height / (float)m_blockHeight);
			m_blocks = new OverlookBlock[blockNumX, blockNumY];
			for (var i = 0; i < blockNumX; ++i) {
				for (var j = 0; j < blockNumY; ++j) {
					var go = new GameObject(string.Format("{0}.{1}", i, j));
					go.transform.parent = transform;
					// A block's origin is its first cell corner, (i*blockWidth, j*blockHeight),
					// mapped through GridToLocal.
					var pos = new Vector3(i * m_blockWidth, j * m_blockHeight, 0.0f);
					go.transform.localPosition = GridToLocal(pos);

					var block = go.AddComponent<OverlookBlock>();
					block.Initialize(this);
					m_blocks[i, j] = block;
				}
			}
		}

		/// <summary>
		/// ブロック座標を表示座標に変換
		/// </summary>
		public Vector3 GridToLocal(Vector3 grid) {
			// This is a linear skew. With the defaults, grid (1, 1) maps to (5 + 5, 2.5 - 2.5) =
			// (10, 0).
			return new Vector3(
			                   grid.x * offsetX.x + grid.y * offsetY.x, 
			                   grid.x * offsetX.y + grid.y * offsetY.y, 
			                   0.0f);
		}

		/// <summary>
		/// ブロック座標をworldに変換
		/// </summary>
		public Vector3 GridToWorld(Vector3 grid) {
			return transform.TransformPoint(GridToLocal(grid));
		}

		/// <summary>
		/// 描画情報を書き換え
		/// </summary>
		public Manipulator Manipulate() {
			// A fresh Manipulator is returned on every call, and it holds only a reference to this
			// view.
			return new Manipulator(this);
		}

		/// <summary>
		/// クリア
		/// </summary>
		public void Clear() {
			// Only the buffers are reset. The meshes change on the next Commit.
			foreach (var block in m_blocks) {
				block.Clear();
			}
		}
	}
}
