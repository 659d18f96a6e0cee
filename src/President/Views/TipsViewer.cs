/*
 * Shows a tip panel whose title wobbles briefly every few seconds while a background texture
 * scrolls sideways. Update drives the timing through shared counter and flip flag, starts an
 * iTween value tween from 0 to 1, and iTween calls OnUpdateFlip by name each step to rotate the
 * title. Set binds a view model to the binding context, and SetAlpha fades all four visible parts
 * together.
 */
using UnityEngine;

using President.Binders;
using President.ViewModels;


namespace President.Views {
	public class TipsViewer : MonoBehaviour
	{
		[SerializeField]
		private BindingContext	context;
		[SerializeField]
		private tk2dSlicedSprite bg;
		[SerializeField]
		private TextMesh		text;
		[SerializeField]
		private GameObject		titleRoot;
		[SerializeField]
		private tk2dSprite		titleBg;
		[SerializeField]
		private TextMesh		title;
		[SerializeField]
		private GameObject		tipsTown;

		private bool	isFlip = false;
		/// <summary>
		/// Starting at -3 delays the first wobble to about five seconds after start; later ones
		/// come every four seconds.
		/// </summary>
		private float	timeCounter = -3f;


		public void Set()
		{
			this.Set( new TipsViewModel() );
		}
		public void Set( TipsViewModel model )
		{
			this.context.viewModel = model;
		}

		public void SetAlpha( float alpha )
		{
			this.bg.color		= new Color( this.bg.color.r, this.bg.color.g, this.bg.color.b, alpha );
			this.text.color		= new Color( this.text.color.r, this.text.color.g, this.text.color.b, alpha );
			this.title.color	= new Color( this.title.color.r, this.title.color.g, this.title.color.b, alpha );
			this.titleBg.color	= new Color( this.titleBg.color.r, this.titleBg.color.g, this.titleBg.color.b, alpha );
		}


		private void Start()
		{
			this.tipsTown.renderer.material.mainTextureOffset = Vector2.zero;
		}
		private void Update()
		{
			this.timeCounter += Time.deltaTime;

			if( this.isFlip == false )
			{
				if( this.timeCounter > 2f )
				{
					// The tween lasts two seconds, which matches the gap until the counter passes
					// 4 and rearms the flag.
					iTween.ValueTo( this.gameObject, iTween.Hash( "from", 0f, "to", 1f, "time", 2f, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "OnUpdateFlip" ) );
					this.isFlip = true;
				}
			}
			else
			{
				if( this.timeCounter > 4f )
				{
					this.timeCounter = 0f;
					this.isFlip = false;
				}
			}

			// Scrolls the texture 0.05 of its width per second to the right-to-left.
			this.tipsTown.renderer.material.mainTextureOffset += new Vector2( -0.05f, 0f ) * Time.deltaTime;
		}
		private void OnUpdateFlip( float value )
		{
			// value*4 full turns gives four oscillations per tween; e.g. value 0.0625 is 90
			// degrees, so sin is 1 and the tilt is 1*(1-0.0625)*5, about 4.7 degrees, fading to
			// zero at value 1.
			float sin = Mathf.Sin( ( Mathf.PI / 180f ) * value * 360f * 4f );
			this.titleRoot.transform.rotation = Quaternion.Euler( 0f, 0f, sin * ( 1f - value ) * 5f );
		}
	}
}
