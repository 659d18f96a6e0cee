/*
 * Adds a buyout state to the building bar. Buyout hides the progress bar and shows the buyout icon
 * with one of two messages. PlayBuyout and PlayBuyoutStandBy switch between two label groups and
 * start an iTween bob on that group's sprites. PlayBuyout also starts a looping coroutine that
 * drops three money icons into place and bursts particles, and EndBuyout stops it. Awake records
 * the default local positions these animations use, so it must run before any Play call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuyoutBar : BuildingBar
{
	public GameObject BuyoutIcon;

	public Button BuyoutButton;

	public TextMesh BuyoutText;

	[SerializeField]
	private GameObject buyoutLabelSpriteRoot;

	[SerializeField]
	private GameObject moneyParticle;

	[SerializeField]
	private GameObject buyouStandBytLabelSpriteRoot;

	[SerializeField]
	private List<tk2dSprite> buyoutLabelSprites = new List<tk2dSprite>();

	/// <summary>
	/// Index-aligned with buyoutLabelSprites and filled in Awake.
	/// </summary>
	private List<Vector3> buyoutLabelSpriteDefaultPoss = new List<Vector3>();

	[SerializeField]
	private GameObject[] moneys = new GameObject[3];

	/// <summary>
	/// moneys must hold at least three objects, because Awake and the animation read indices 0 to 2
	/// directly.
	/// </summary>
	private Vector3[] moneyDefaultPoss = new Vector3[3];

	[SerializeField]
	private List<tk2dSprite> buyoutStandByLabelSprites = new List<tk2dSprite>();

	private List<Vector3> buyoutStandByLabelSpriteDefaultPoss = new List<Vector3>();

	private List<tk2dSprite> textSprites = new List<tk2dSprite>();

	private bool isEndMoneyIconAnime;

	/// <summary>
	/// This takes the place of the base Awake, so it repeats hiding CompleteIcon.
	/// </summary>
	public void Awake()
	{
		this.CompleteIcon.SetActive(false);
		this.BuyoutIcon.SetActive(false);
		foreach (tk2dSprite labelSprite in this.buyoutLabelSprites)
		{
			this.buyoutLabelSpriteDefaultPoss.Add(labelSprite.transform.localPosition);
		}
		foreach (tk2dSprite standByLabelSprite in this.buyoutStandByLabelSprites)
		{
			this.buyoutStandByLabelSpriteDefaultPoss.Add(standByLabelSprite.transform.localPosition);
		}
		this.moneyDefaultPoss[0] = this.moneys[0].transform.localPosition;
		this.moneyDefaultPoss[1] = this.moneys[1].transform.localPosition;
		this.moneyDefaultPoss[2] = this.moneys[2].transform.localPosition;
	}

	public void PlayBuyout(Color color)
	{
		// While this group is showing, repeated calls return early, so the coroutines are not
		// started twice.
		if (this.buyoutLabelSpriteRoot.activeSelf)
		{
			return;
		}
		this.buyoutLabelSpriteRoot.SetActive(true);
		this.buyouStandBytLabelSpriteRoot.SetActive(false);
		base.StartCoroutine(this.PlayWave(this.buyoutLabelSprites, this.buyoutLabelSpriteDefaultPoss, color));
		// It is started by name so that EndBuyout can stop it with StopCoroutine using the same
		// string.
		base.StartCoroutine("PlayMoneyIconAnime");
	}

	public void PlayBuyoutStandBy(Color color)
	{
		if (this.buyouStandBytLabelSpriteRoot.activeSelf)
		{
			return;
		}
		this.buyoutLabelSpriteRoot.SetActive(false);
		this.buyouStandBytLabelSpriteRoot.SetActive(true);
		base.StartCoroutine(this.PlayWave(this.buyoutStandByLabelSprites, this.buyoutStandByLabelSpriteDefaultPoss, color));
	}

	private IEnumerator PlayMoneyIconAnime()
	{
		while (true)
		{
			// Each cycle hides all three icons, waits a frame, and then every 0.5 s drops one icon
			// from 15 units above its default position. It then hides them and emits 10 particles,
			// so one cycle lasts about 2 s.
			iTween.Stop(this.moneys[0]);
			iTween.Stop(this.moneys[1]);
			iTween.Stop(this.moneys[2]);
			this.moneys[0].SetActive(false);
			this.moneys[1].SetActive(false);
			this.moneys[2].SetActive(false);
			yield return new WaitForEndOfFrame();
			this.moneys[0].SetActive(true);
			this.moneys[0].transform.localPosition = this.moneyDefaultPoss[0] + Vector3.up * 15f;
			iTween.MoveTo(this.moneys[0], iTween.Hash(new object[]
			{
				"position",
				this.moneyDefaultPoss[0],
				"islocal",
				true,
				"time",
				0.5f
			}));
			yield return new WaitForSeconds(0.5f);
			this.moneys[1].SetActive(true);
			this.moneys[1].transform.localPosition = this.moneyDefaultPoss[1] + Vector3.up * 15f;
			iTween.MoveTo(this.moneys[1], iTween.Hash(new object[]
			{
				"position",
				this.moneyDefaultPoss[1],
				"islocal",
				true,
				"time",
				0.5f
			}));
			yield return new WaitForSeconds(0.5f);
			this.moneys[2].SetActive(true);
			this.moneys[2].transform.localPosition = this.moneyDefaultPoss[2] + Vector3.up * 15f;
			iTween.MoveTo(this.moneys[2], iTween.Hash(new object[]
			{
				"position",
				this.moneyDefaultPoss[2],
				"islocal",
				true,
				"time",
				0.5f
			}));
			yield return new WaitForSeconds(0.5f);
			this.moneys[0].SetActive(false);
			this.moneys[1].SetActive(false);
			this.moneys[2].SetActive(false);
			this.moneyParticle.GetComponent<ParticleSystem>().Emit(10);
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Stops the icon loop and hides the main label group, but it leaves the standby group and any
	/// bob tweens as they are.
	/// </summary>
	public void EndBuyout()
	{
		iTween.Stop(this.moneys[0]);
		iTween.Stop(this.moneys[1]);
		iTween.Stop(this.moneys[2]);
		this.moneys[0].SetActive(false);
		this.moneys[1].SetActive(false);
		this.moneys[2].SetActive(false);
		base.StopCoroutine("PlayMoneyIconAnime");
		this.buyoutLabelSpriteRoot.SetActive(false);
	}

	private IEnumerator PlayWave(List<tk2dSprite> sprites, List<Vector3> defaultPoss, Color color)
	{
		foreach (tk2dSprite sprite in sprites)
		{
			sprite.color = color;
		}
		for (int i = 0; i < sprites.Count; i++)
		{
			// Sprites that already carry an iTween are skipped so restarting a group does not
			// stack tweens. Only newly tweened sprites add the 0.2 s wait, which staggers them
			// into a wave.
			if (sprites[i].GetComponent<iTween>() == null)
			{
				// The tween moves toward y of 2 and back in a ping-pong loop, taking 0.5 s each
				// way.
				iTween.MoveTo(sprites[i].gameObject, iTween.Hash(new object[]
				{
					"y",
					2f,
					"time",
					0.5f,
					"easetype",
					iTween.EaseType.easeInOutQuad,
					"looptype",
					iTween.LoopType.pingPong
				}));
				yield return new WaitForSeconds(0.2f);
			}
		}
		yield break;
	}

	public void Buyout(bool isBuyout)
	{
		// Setting IsComplete stops the base countdown in LateUpdate. Both the completion icon and
		// the progress bar are hidden, so only the buyout icon and message remain.
		this.IsComplete = true;
		this.CompleteIcon.SetActive(false);
		this.SetBuyoutText(isBuyout);
		this.BuyoutIcon.SetActive(true);
		this.ProgressBar.gameObject.SetActive(false);
	}

	public new void Complete()
	{
		base.Complete();
		this.BuyoutIcon.SetActive(false);
	}

	public new void Reset()
	{
		base.Reset();
		this.BuyoutIcon.SetActive(false);
		// Reset also starts the same staggered bob on textSprites, with the same skip-if-tweened
		// rule as PlayWave.
		base.StartCoroutine(this.Setup_iTween());
	}

	private IEnumerator Setup_iTween()
	{
		int nextIndex;
		for (int i = 0; i < this.textSprites.Count; i = nextIndex)
		{
			if (this.textSprites[i].GetComponent<iTween>() == null)
			{
				iTween.MoveTo(this.textSprites[i].gameObject, iTween.Hash(new object[]
				{
					"y",
					2f,
					"time",
					0.5f,
					"easetype",
					iTween.EaseType.easeInOutQuad,
					"looptype",
					iTween.LoopType.pingPong
				}));
				yield return new WaitForSeconds(0.2f);
			}
			nextIndex = i + 1;
		}
		yield break;
	}

	public void SetTextColor(Color col)
	{
	}

	public void SetBuyoutText(bool isBuyout)
	{
		// The flag chooses the message: true shows the text that the building was bought out, and
		// false the text that the buyout was blocked.
		if (isBuyout)
		{
			TextMeshUtility.SetText(this.BuyoutText, "買収されました…", string.Empty);
		}
		else
		{
			TextMeshUtility.SetText(this.BuyoutText, "買収を阻止しました！", string.Empty);
		}
	}
}
