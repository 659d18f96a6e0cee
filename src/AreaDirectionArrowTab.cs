/*
 * Shows up to four arrow buttons around the edge of the current area, one for each neighbouring
 * area. SetUp computes arrow positions from the area's maxSize and creates the buttons once.
 * RefreshAreaArrowButton looks up the AreaDef one grid step away in each direction, stores its id
 * and shows the arrow as open or locked. The press handlers match the pressed button to its index,
 * then either start an area change or confirm a paid release. One index from 0 to 3 links
 * positions, buttons, area ids and s_directions.
 */
using UnityEngine;
using System.Linq;
using President.Models;
using President.Models.Defs;

/// <summary>
/// Area移動のタブ
/// </summary>
public class AreaDirectionArrowTab : MonoBehaviour
{
	/// <summary>
	/// These arrays are indexed by arrow position 0..3. m_areaIds holds 0 where no neighbour
	/// exists.
	/// </summary>
	private Vector3[] m_basePositions = new Vector3[4];
	private GameObject[] m_directionButtons = new GameObject[4];
	private int[] m_areaIds = new int[4];
	/// <summary>
	/// Number of grid cells between the area edge and each arrow.
	/// </summary>
	private int distance = 5;

	[SerializeField]
	protected GameObject buttonRoot;

	[SerializeField]
	protected GameObject arrowButton;

	private int m_visitAreaId;
	public int visitAreaId { 
		get { return m_visitAreaId; }
		set { m_visitAreaId = value; }
	}

	public void SetUp()
	{
		var maxSize = Session.current.user.area.def.maxSize;
		// Arrow 0 is centred horizontally, `distance` cells before the y origin. With x=10,
		// width=20, y=10 this gives grid point (21, 5). Arrows 1 and 2 sit beyond maxX and before
		// x, matching the (+1,0) and (-1,0) steps in s_directions.
		m_basePositions[0] = President.Grid.GridFacade.GridToWorld(new Vector2(maxSize.x + maxSize.width / 2 + 1, maxSize.y - distance)); 
		m_basePositions[2] = President.Grid.GridFacade.GridToWorld(new Vector2(maxSize.x - distance, maxSize.y + maxSize.height / 2 + 1)); 
		m_basePositions[1] = President.Grid.GridFacade.GridToWorld(new Vector2(maxSize.maxX + distance, maxSize.y + maxSize.height / 2 + 1)); 
		m_basePositions[3] = President.Grid.GridFacade.GridToWorld(new Vector2(maxSize.x + maxSize.width / 2 + 1, maxSize.maxY + distance)); 

		// Buttons are created only when their slot is empty. Existing buttons keep the position
		// they got at creation, even though m_basePositions is recomputed on every call.
		foreach (var i in Enumerable.Range(0, m_directionButtons.Length))
		{
			if (m_directionButtons[i] == null) 
				m_directionButtons[i] = CreateButton(i);
		}
	}

	private GameObject CreateButton(int arrowPos)
	{
		var newObject = Instantiate(arrowButton.gameObject);
		newObject.transform.parent = buttonRoot.transform;
		newObject.transform.localScale = Vector3.one;
		newObject.transform.position = m_basePositions[arrowPos];
		
		var image = newObject.transform.FindChild("ArrowImage").GetComponent<tk2dSprite>();

		// Case 0 keeps the prefab sprite, 1 mirrors it, 2 swaps the sprite, and 3 swaps the sprite
		// and mirrors it.
		switch(arrowPos)
		{
			case 0:
				break;
			case 1:
				image.FlipX = true;
				break;
			case 2:
				image.SetSprite("CB_UI_Icon_ExpansionArrow01_A_001");
				break;
			case 3:
				image.SetSprite("CB_UI_Icon_ExpansionArrow01_A_001");
				image.FlipX = true;
				break;
		}

		// Buttons start hidden, and RefreshAreaArrowButton decides which ones to show.
		newObject.SetActiveWeak(false);

		// Pulses the arrow image up to 1.2 scale and back every 0.5 seconds, looping indefinitely.
		iTween.ScaleTo(image.gameObject, iTween.Hash(
			"scale", Vector3.one * 1.2f,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutQuad,
			"looptype", iTween.LoopType.pingPong));

		return newObject;
	}

	public void SetArea(GameObject button, AreaDef def, bool isLocked)
	{
		// Exactly one of the two child buttons is active, chosen by the lock state.
		button.transform.FindChild("LockedButton").gameObject.SetActiveWeak(isLocked);
		button.transform.FindChild("ArrowButton").gameObject.SetActiveWeak(!isLocked);

		var icon = button.transform.FindChild("ArrowImage").FindChild("LogoImage").GetComponent<tk2dSprite>();
		President.tk2dSpriteExtensions.SetSprite(icon, def.logoImage);
		icon.color = isLocked ? Color.gray : Color.white;
	}

	/// <summary>
	/// The grid step from the current area toward each arrow position (see SetUp).
	/// </summary>
	private static readonly Vector2[] s_directions = { new Vector2(0f, -1f), new Vector2(1f, 0f), new Vector2(-1f, 0f), new Vector2(0f, 1f) };

	/// <summary>
	/// Points an arrow at each neighbouring area, locked while the area is not yet released;
	/// directions with no area stay hidden.
	/// </summary>
	public void RefreshAreaArrowButton()
	{
		// SetUp runs first so every slot holds a button before the loop indexes it.
		SetUp();
		var here = Session.current.user.area.def.position;
		for (int i = 0; i < m_directionButtons.Length; i++)
		{
			// Scans all AreaDefs for the one at the neighbouring grid cell. For example, from
			// position (2,3), direction 1 looks for (3,3).
			var def = President.Def<AreaDef>.GetAll().FirstOrDefault(x => x.position == here + s_directions[i]);
			m_areaIds[i] = def != null ? def.id : 0;
			if (def == null)
			{
				m_directionButtons[i].SetActiveWeak(false);
				continue;
			}
			// The area counts as locked when the session holds no entry for its id.
			SetArea(m_directionButtons[i], def, Session.current.areas.GetByAreaId(def.id) == null);
			m_directionButtons[i].SetActiveWeak(true);
		}
	}

	#region Local
	public void hide()
	{
		foreach (var button in m_directionButtons.Where(t => t != null))
		{
			button.gameObject.SetActiveWeak(false);
		}
	}

	protected void OnAreaArrowButton(Button param)
	{
		// The handler receives the child button, and its parent is the arrow object stored in
		// m_directionButtons.
		var param_gObj = param.transform.parent.gameObject;
		for (int i = 0; i < m_directionButtons.Length; i++)
		{
			if (m_directionButtons[i] != null 
			    && param_gObj == m_directionButtons[i]
			    && m_areaIds[i] > 0 /*入力検証*/)
			{
				m_visitAreaId = m_areaIds[i];
				President.App.Main.Instance.ChangeAreaStart(m_areaIds[i]);
			}
		}
	}

	protected  void OnLockedAreaArrowButton(Button param)
	{
		var param_gObj = param.transform.parent.gameObject;
		for (int i = 0; i < m_directionButtons.Length; i++)
		{
			if (m_directionButtons[i] != null 
			    && param_gObj == m_directionButtons[i]
			    && m_areaIds[i] > 0 /*入力検証*/)
			{
				// Hides the pressed button while the confirmation is open. It is shown again on
				// cancel or when the price cannot be paid.
				param.gameObject.SetActive(false);

				m_visitAreaId = m_areaIds[i];
				var def = President.Def<AreaDef>.Get(m_visitAreaId);
				
				GameUI.Instance.ConfirmAreaRelease(def, () => {
					// The area's point value is passed as the price's third component, with the
					// other two set to 0.
					PriceModel gemPrice = new PriceModel(0, 0, def.point);
					var result = Session.current.user.IsPayable(gemPrice);
					if(result)
					{
						// Releases the area, then Flush sends the queued actions.
						President.Models.AreaReleaseActionExtensions.AreaRelease(Session.current.user, def);	
						
						President.InjectableSingletonBehaviour<President.ActionSender, President.IActionSender>
							.Instance.Flush();
						
						// The effect is parented to the arrow object and reset to its local
						// origin, scale and rotation.
						GameObject gem = (GameObject)Instantiate(Resources.Load("Effects/CB_UI_FX_Diamond01_A_001"));
						gem.transform.parent = param.transform.parent;
						gem.transform.localPosition = Vector3.zero;
						gem.transform.localRotation = Quaternion.identity;
						gem.transform.localScale = Vector3.one;
					}
					else
					{
						GameUI.Instance.ShowInsufficient(result);
						param.gameObject.SetActive(true);
					}
					
				}, () => {
					param.gameObject.SetActive(true);
				});
			}
		}
	}
	#endregion
}
