/*
 * Singleton news-studio view that exposes its camera and progress bar, raises OnComplete when the
 * news is closed, and can destroy its own GameObject.
 */
using System;
using UnityEngine;

namespace President.NewsStudio
{
	public class NewsStudioController : SingletonBehaviour<NewsStudioController>
	{
		public event Action OnComplete = () => { };

		[SerializeField]
		public Camera StudioCamera;

		[SerializeField]
		public ProgressBar Progress;

		public void OnCloseNews()
		{
			OnComplete();
		}

		public void Discard()
		{
			Destroy(gameObject);
		}
	}
}
