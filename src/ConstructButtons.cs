/*
 * Lays out and positions the action buttons for a building being placed. Show centres an upper row
 * and a lower row, showing only the buttons it is asked for and enabling them from GridFacade's
 * feature flags and an optional purchase count. Each LateUpdate keeps the panel under the moved
 * building or field range. m_visibleBtn records whether restore may reactivate the panel.
 */
using UnityEngine;
using System;
using President;
using President.Grid;
using President.Models;
using President.Views;
using System.Globalization;

/* 建築物アクションボタンを保持しているクラス */

public class ConstructButtons : MonoBehaviour
{		
    public Button Attept;
    public Button Cancel;
    public Button Rotation;
    public Button Storage;
    public Button Sell;
    public Button Stop;
    public Button CompleteNow;
    public GameObject Remaining;
    public tk2dTextMesh RemainingNumText;
    public float ButtonSize = 90f;
    public float ButtonSizeY = 80f;
    public Vector3 Offset = Vector3.zero;
    bool m_visibleBtn = false;
    bool m_shouldFrameIn = false;
    private bool m_initialized = false;

    public void Awake ()
    {
	// Unity does not call Awake on an object that has never been active, so the other entry points
	// call it themselves, and this flag makes the first call the only one that runs.
	if (!m_initialized) {
	    m_visibleBtn = false;
	    gameObject.SetActive (false);
	    m_initialized = true;
	}
    }

    private void RefreshButton (Button button, bool available)
    {
	button.SetEnable (available);
    }
    
    public void Refresh ()
    {
	var cancelAvailable = SingletonBehaviour<GridFacade>.Instance.features [FeatureType.CANCEL_PLOT].isAvailable;
	RefreshButton (Cancel, cancelAvailable);

	var rotateAvailable = SingletonBehaviour<GridFacade>.Instance.features [FeatureType.ROTATE_PLOT].isAvailable;
	RefreshButton (Rotation, rotateAvailable);

	var commitAvailable = SingletonBehaviour<GridFacade>.Instance.features [FeatureType.COMMIT_PLOT].isAvailable;
	Attept.SetEnable (commitAvailable);
    }

    private bool SetupButton (Button button, bool show, float posX, float posY)
    {
	if (!m_initialized) {
	    Awake ();
	}
	
	button.gameObject.SetActive (show);
	if (!show) {
	    return false;
	}

	button.transform.localPosition = new Vector3 (posX, posY) + Offset;
	return true;
    }

    public void Show (bool rotation, bool comp, bool storage, bool sell, int buyableNum = int.MaxValue)
    {
	if (!m_initialized) {
	    Awake ();
	}
	
	m_visibleBtn = true;
	
	// upper buttons
	var buttonCount = 2 + (!rotation ? 0 : 1);
	// Starting half the row's width left of centre centres the buttons, for example three buttons
	// of 90 sit at -90, 0 and 90.
	var posX = -(buttonCount - 1) * ButtonSize / 2;
	// SetupButton returns true only for a shown button, so the cursor moves past shown buttons
	// only.
	if (SetupButton (Cancel, true, posX, 0)) {
	    posX += ButtonSize;
	}
	if (SetupButton (Rotation, rotation, posX, 0)) {
	    posX += ButtonSize;
	}
	SetupButton (Attept, true, posX, 0);
	
	// lower buttons
	buttonCount = 0 + (!comp ? 0 : 2) + (!storage ? 0 : 1) + (!sell ? 0 : 1);
	// comp counts as two because it shows both Stop and CompleteNow.
	posX = -(buttonCount - 1) * ButtonSize / 2; 	
	if (SetupButton (Stop, comp, posX, -ButtonSizeY)) {
	    posX += ButtonSize;
	}
	if (SetupButton (CompleteNow, comp, posX, -ButtonSizeY)) {
	    posX += ButtonSize;
	}
	if (SetupButton (Storage, storage, posX, -ButtonSizeY)) {
	    posX += ButtonSize;
	}
	SetupButton (Sell, sell, posX, -ButtonSizeY) ;

	// The default int.MaxValue means there is no count, so the counter stays hidden and Attept
	// follows only the commit feature.
	Remaining.gameObject.SetActive (buyableNum < int.MaxValue);
	
	var commitAvailable = SingletonBehaviour<GridFacade>.Instance.features [FeatureType.COMMIT_PLOT].isAvailable;
	if( buyableNum < int.MaxValue ) {
	    TextMeshUtility.SetText ( RemainingNumText, buyableNum.ToString(CultureInfo.InvariantCulture ), string.Empty);
	    RemainingNumText.color = buyableNum > 0 ? Color.white : Color.red;
	    RefreshButton (Attept, commitAvailable && buyableNum > 0);
	} else {
	    RefreshButton ( Attept, commitAvailable );
	}
	
	gameObject.SetActive (true);
    }

    public void restore ()
    {
	if (!m_initialized) {
	    Awake ();
	}
	
	// Only a panel that Show opened and Hide has not closed comes back; tempHide leaves the flag
	// set for this reason.
	if (!m_visibleBtn)
	    return;

	m_visibleBtn = true;
	gameObject.SetActive (true);
    }

    public void Hide ()
    {
	if (!this)
	    return;
	m_visibleBtn = false;
	gameObject.SetActive (false);
    }
    
    /* for mixed anmation usage */
    public void tempHide(){
	if (!this)
	    return;
	gameObject.SetActive (false);
    }
    
    public void LateUpdate ()
    {
	Building building = SingletonBehaviour<GridInput>.Instance.moveTarget;
	FieldRange range = SingletonBehaviour<GridInput>.Instance.moveRange;
	Vector3 position;
	if (building != null) {
	    int maxSize = building.Width <= building.Height ? building.Height : building.Width;
	    // The anchor moves with the larger side of the footprint, for example a size of 3 shifts
	    // it 100 right and 50 down.
	    position = building.transform.position + Vector3.right * (maxSize - 1) * 50f + Vector3.down * (maxSize - 1) * 25f;
	} else if (range != null) {
	    position = range.transform.position + Vector3.right * (range.shape.y - 1) * 50f + Vector3.down * (range.shape.y - 1) * 25f;
	} else {
	    return;
	}

	Vector2 viewportPoint = SingletonBehaviour<GridCamera>.Instance.camera.WorldToViewportPoint (position);
	Vector3 buttonPosition = SingletonBehaviour<DisplayManager>.Instance.UICamera.ViewportToWorldPoint (viewportPoint);
	transform.position = buttonPosition + Vector3.down * 30.0f;
	transform.SetLocalZ (0.0f);
	
	if (CompleteNow.gameObject.activeInHierarchy) {
	    bool isEnable = SingletonBehaviour<GridInput>.Instance.lastSelectedBuilding.buildingModel.buildingTimeRemainings > TimeSpan.Zero;	    
	    CompleteNow.SetEnable(isEnable);
	}

	// A requested frame-in waits until the position above is set. When there is no target or
	// range, the early return keeps the request pending.
	if (m_shouldFrameIn) {
	    m_shouldFrameIn = false;
	    FrameIn ();
	}
    }

    public void FrameIn ()
    {
	var mainCamera = SingletonBehaviour<UICamera>.Instance.mainCamera;
	Vector3 screenPoint = mainCamera.camera.WorldToScreenPoint (transform.position);
	Vector2 worldPoint = SingletonBehaviour<GridCamera>.Instance.ScreenToWorld (screenPoint);
	GetComponent<CameraScreenEvent> ().FrameIn (worldPoint);
    }

    public void RequestFrameIn ()
    {
	m_shouldFrameIn = true;
    }
}
