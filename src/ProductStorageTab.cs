/*
 * A scrollable storage entry that shows an item's icon, name and count. It switches between a
 * normal view with OK and ship buttons and an info view with sell and gift buttons. Setting Data
 * resets to the normal view. The info button's Button.Method toggles between ChangeView and
 * BackView, which save and then restore the original local positions of the image, count text and
 * sell button using iTween. Start staggers each entry's appear animation by its sibling index.
 */
using UnityEngine;
using System.Collections;
using President.Models;
using President.Models.Defs;

public class ProductStorageTab : Scroller.ScrollObject {
	public  enum Status{
		NORMAL,
		INFO
	}
	/// <summary>
	/// Sprite names swapped onto the info button for the normal and info views.
	/// </summary>
	private const string InfoImageString = "CB_UI_Button_Info01_A_001";
	private const string BackImageString = "CB_UI_Button_Close01_A_001";

	public tk2dSprite Image;
	public UIAnimationParameter Animation;
	public TextMesh TextName;
	public tk2dTextMesh TextCount;

	public System.Action<BuildingProductItemDef> ProductAction;

	public GameObject OKButton;
	public GameObject SellButton;
	public GameObject GiftButton;
	public GameObject InfoButton;
	public GameObject ShipButton;
	/// <summary>
	/// Captured in ChangeView and read back in BackView, so BackView depends on ChangeView having
	/// run first.
	/// </summary>
	Vector3 SellButtonOrigPosition;
	Vector3 TextCountOrigPosition;
	Vector3 ImageOrigPosition;

	ItemModel _data; 
	public System.Action<ItemModel> OnUse;
	public ItemModel Data{
		get{
			return _data;
		}
		// Every assignment resets the buttons to the normal view, even if the info view was
		// showing.
		set{
			_data = value;
			SetItemIconImage();

			if(SellButton)SellButton.SetActive(false);
			if(GiftButton)GiftButton.SetActive(false);

			if(OKButton)OKButton.SetActive(true);
			if(ShipButton)ShipButton.SetActive(true);

			if(InfoButton){
				InfoButton.GetComponent<Button>().Method = "ChangeView";
				InfoButton.GetComponent<tk2dSprite>().SetSprite(InfoImageString);
			}
			TextMeshUtility.SetText(TextName,value.Item.name);

			// e.g. a count of 12 shows "x 12".
			TextMeshUtility.SetText(TextCount,"x "+value.Count);


		}
	}

	public override void ScrollStart(){
		// Tweens an angle from pi/2 to pi/3; ScrollStartValueTo uses its sine as the y scale,
		// squashing the entry from 1 to about 0.87 while scrolling.
		iTween.ValueTo(gameObject,iTween.Hash("from", Mathf.PI / 2,"to", Mathf.PI / 3,"time",0.5,"easeType" ,iTween.EaseType.easeOutBack,"onUpdate","ScrollStartValueTo"));
	}
	public void ScrollStartValueTo(float value){
			Vector3 s = transform.localScale;
			s.y = Mathf.Sin(value);
			transform.localScale = s;
	}

	public override void ScrollFinish(){
		iTween.Stop(gameObject);
		// Stops the squash tween and eases the y scale back to 1.
		iTween.ScaleTo(gameObject,iTween.Hash("y",1,"time",0.7));
	}

	public override void Scrolling(){
	}

	void Start () {
		//スクロール位置を計算
		int i = 0;
		int selfindex = 0;
		// Finds this entry's sibling index; the delay below is 0.06 s per index, so index 3 starts
		// after 0.18 s.
		foreach(Transform child in transform.parent){
			if(child == transform){
				selfindex  = i;
				break;
			}
			i++;
		}
		//アニメーションウエイト
		UnityUtils.InvokeAfterSeconds(this,selfindex*0.06f,()=>{Animation.Play(transform.gameObject.transform.GetChild(0).gameObject);});
	}

	/// <summary>
	/// set画像
	/// </summary>
	void SetItemIconImage(){
		// Assigns the GameObject's own name, with the item id padded to three digits, e.g. id 7
		// formats as Product007.
		name = string.Format("CB_UI_Icon_Product{0:D3}_A_001",_data.Item.id);
		if(Image != null) Image.SetSprite(name);
	}


	public void Sell(){

	}
	public void Gift(){

	}
	public void Use(){
		if(OnUse != null){
			OnUse(Data);
		}
	}

	private void ChangeView(){
		SellButtonOrigPosition = SellButton.transform.localPosition;
		ImageOrigPosition = Image.transform.localPosition;
		TextCountOrigPosition = TextCount.transform.localPosition;

		InfoButton.GetComponent<Button>().Method = "BackView";
		InfoButton.GetComponent<tk2dSprite>().SetSprite(BackImageString);

		OKButton.SetActive(false);
		ShipButton.SetActive(false);

		SellButton.SetActive(true);
			GiftButton.SetActive(true);

		// Targets are local positions; the originals saved above are what BackView tweens back to.
		MoveAnimation(SellButton,new Vector3(0,-20,-1));
		MoveAnimation(Image.gameObject,new Vector3(-30,-10,-1));
		MoveAnimation(TextCount.gameObject,new Vector3(5,25,-1));

		ScaleAnimation(Image.gameObject,0.7f);
		ScaleAnimation(TextCount.gameObject,0.7f);
	}

	/// <summary>
	/// Runs as a coroutine, so the sell and gift buttons stay active until the 0.5 s move-back has
	/// finished.
	/// </summary>
	IEnumerator BackView(){
		InfoButton.GetComponent<Button>().Method = "ChangeView";
		InfoButton.GetComponent<tk2dSprite>().SetSprite(InfoImageString);
		MoveAnimation(SellButton,SellButtonOrigPosition);
		MoveAnimation(Image.gameObject,ImageOrigPosition);
		MoveAnimation(TextCount.gameObject,TextCountOrigPosition);
		ScaleAnimation(Image.gameObject,1);
		ScaleAnimation(TextCount.gameObject,1);

		yield return new WaitForSeconds(0.5F);

		SellButton.SetActive(false);
		GiftButton.SetActive(false);
		OKButton.SetActive(true);
		ShipButton.SetActive(true);
	}

	/// <summary>
	/// Eases in over 0.5 s; iTween sends AnimationComplete on finish, and it only logs.
	/// </summary>
	void MoveAnimation(GameObject target,Vector3 position){
		iTween.MoveTo(target, iTween.Hash(
			"position", position, 
			"time", 0.5f, 
			"delay", 0.0f, 
			"islocal",true,
			"easetype",iTween.EaseType.easeInBack,
			"oncomplete","AnimationComplete"));
	}
	void ScaleAnimation(GameObject target,float scale){
		iTween.ScaleTo(target, iTween.Hash(
			"x", scale, 
			"y", scale,
			"time", 0.5f,
			"easetype",iTween.EaseType.easeInBack));
	}

	void AnimationComplete(GameObject target){
		Debug.Log("ANIMATIONCOMPLETE");
	}
}
