using UnityEngine;

namespace President.Batchings
{
	/// <summary>
	/// A piece of a batched mesh: it writes its vertices, uvs, colours and triangles into the
	/// batcher's buffers at its offset, and asks the batcher to rebuild when it changes.
	/// </summary>
	public abstract class BatchingInstance
	{
		/// <summary>
		/// The manager the instance was added to.
		/// </summary>
		public LayeredBatchingManager batcher { get; internal set; }

		public abstract int GetVerticesCount();

		public abstract int GetTrianglesCount();

		public abstract void ApplyVertices(Matrix4x4 worldToBatcherLocal, int offset, Vector3[] buffer);

		public abstract void ApplyUV(int offset, Vector2[] buffer);

		public abstract void ApplyUV2(int offset, Vector2[] buffer);

		public abstract void ApplyColor(int offset, Color[] buffer);

		public abstract int[] GetTriangles();

		/// <summary>
		/// Takes the instance out of its batch.
		/// </summary>
		public void Remove()
		{
			if (batcher != null)
			{
				batcher.Remove(this);
			}
		}

		/// <summary>
		/// Moves the instance to the batch its layer key names now.
		/// </summary>
		public void Replace()
		{
			if (batcher != null)
			{
				batcher.Replace(this);
			}
		}
	}

	/// <summary>
	/// What instances must share to go into one batch: the matrix that places them and their
	/// material.
	/// </summary>
	public struct LayerKey : System.IEquatable<LayerKey>
	{
		public readonly Matrix4x4 matrix;
		public readonly Material material;

		public LayerKey(Matrix4x4 matrix, Material material)
		{
			this.matrix = matrix;
			this.material = material;
		}

		public bool Equals(LayerKey other)
		{
			return matrix == other.matrix && material == other.material;
		}

		public override bool Equals(object obj)
		{
			return obj is LayerKey && Equals((LayerKey)obj);
		}

		public override int GetHashCode()
		{
			return matrix.GetHashCode() ^ (material == null ? 0 : material.GetHashCode());
		}
	}
}
