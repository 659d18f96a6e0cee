/*
 * Draws sprite regions into atlas slabs on behalf of packing contexts. RequestCapture enqueues a
 * request and starts a coroutine that polls until the request is marked finished, then invokes the
 * callback. Start runs a loop that resumes at the end of every frame and draws up to 25 queued
 * requests. Each draw renders the sprite's source rect into the slab's pixel rect three times,
 * shifted horizontally by -1, +1 and 0 pixels.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Core;

namespace President.SpritePacker {
	public class SlabCapture : SingletonBehaviour<SlabCapture> {
        static readonly Logger logger = new Logger("president.sprite_packer.slab_capture");
        Material m_material = null;

		/// <summary>
		/// Draws shifted one pixel left and right first, then centered last. The centered copy
		/// lands on top, and the edge pixels spill into the margin columns beside the slab.
		/// </summary>
		static int[] s_offsets = new int[]{-1,1,0};
		Queue<CaptureRequest> m_queue = new Queue<CaptureRequest>();

		IEnumerator Start() {
			m_material = new Material(Shader.Find("President/SlabCapture"));
			while (true) {
				yield return new WaitForEndOfFrame();
				TryCapture();
			}
		}

		private void TryCapture() {
			// The pre-decrement allows exactly 25 dequeues per frame, because count goes from 24
			// down to 0. Any remaining requests wait for the next frame.
			int count = 25;
			while(m_queue.Any() && (--count) >= 0) {
				var current = m_queue.Dequeue();
				camera.targetTexture = current.slab.atlas;
				for(int i=0; i<2; i++) {
					Capture(current);
				}
			}
		}

		private void Capture(CaptureRequest current) {
			if(current != null) {
				var request = current;

				// The previously active render texture is saved here and restored after drawing,
				// so other rendering is not redirected into the atlas.
				RenderTexture prev = RenderTexture.active;
				RenderTexture.active = request.slab.atlas;
				// Tells Unity that drawing into this texture without clearing it first is
				// intended, since other slabs already live there.
				request.slab.atlas.MarkRestoreExpected();

				int atlasSize = SlabPacker.AtlasSize;

				Rect dAtlasSrc = new Rect(0,0, atlasSize, atlasSize);
				Rect dAtlasDst = new Rect(0,0,atlasSize, atlasSize);

				var atDestRect = dAtlasDst.Denormalize(dAtlasSrc.Normalize(request.slab.atlasRectInPixel));

				GL.PushMatrix();
				// This projection puts y = 0 at the top and spans AtlasSize pixels, matching the
				// pixel rect computed above.
				GL.LoadProjectionMatrix(Matrix4x4.Ortho(0,atlasSize, atlasSize, 0, -1, 100));

				for(int i=0; i<3; ++i) {
					var rect = atDestRect;
					rect.x += s_offsets[i];

					Graphics.DrawTexture(rect, request.sprite, request.slab.rectInSprite, 0, 0, 0, 0, m_material);
				}

				GL.PopMatrix();
				
				RenderTexture.active = prev;

				request.finished = true;
			}
		}

		/// <summary>
		/// The callback runs on a later frame, after TryCapture has drawn the request.
		/// </summary>
		public Coroutine RequestCapture(Texture2D sprite, Slab slab, Action callback) {
			return StartCoroutine(_RequestCapture(sprite, slab, callback));
		}

		IEnumerator _RequestCapture(Texture2D sprite, Slab slab, Action callback) {
			var request = new CaptureRequest{
				sprite = sprite,
				slab = slab
			};
			m_queue.Enqueue(request);

			while(request.finished == false) {
				yield return null;
			}
			callback();
		}
	}
}

namespace Core {
	/// <summary>
	/// Shared between the capture loop, which sets finished after drawing, and the coroutine that
	/// polls it.
	/// </summary>
	internal class CaptureRequest {
		public Texture2D sprite;
		public President.SpritePacker.Slab slab;
		public bool finished;
	}
}
