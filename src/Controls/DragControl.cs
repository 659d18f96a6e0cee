/*
 * Forwards pointer movement to the OnDragMove callback as the start and current positions;
 * pressing and releasing do nothing.
 */
using System;
using UnityEngine;
using Core;
namespace Controls
{
	/// <summary>
	/// ドラッグ操作
	/// </summary>
	public class DragControl : Control
	{
		/// <summary>
		/// ドラッグ時に呼び出す処理
		/// </summary>
		public Action<Vector2, Vector2> OnDragMove;
		
		// コントロールの操作が始まった時の処理
		public override void OnPressed(Vector2 position) {}
		
		// コントロールの操作が終わった時の処理
		public override void OnRelease(Vector2 position) {}

		// コントロールを操作して指を動かしている時の処理
		public override void OnMove(Vector2 beginPosition, Vector2 position)
		{
			// Both positions go through unchanged, so subscribers compute the drag offset
			// themselves.
			OnDragMove.SafeInvoke(beginPosition, position);
		}
	}
}
