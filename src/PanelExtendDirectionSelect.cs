/*
 * Shows up to four arrow buttons on the sides of a rectangular grid area, each bound to an
 * extension action. Setup computes the area's outer corners, copies the actions and spawns a
 * button only for each non-null action. LateUpdate then keeps every spawned button over the
 * midpoint of its side by projecting through the grid camera to the screen and back through the
 * GUI camera. OnDecideDirection matches a pressed button back to its index and runs the action
 * with the same index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using President.Grid;
using President.Views;
using Message;

[IgnoreWhenNotReady]
[DontUseBlur]
[DontLockGridInput]
public class PanelExtendDirectionSelect : Panel
{
    // 説明テキストラベル
    [SerializeField]
    private TextMesh text;

    // ボタン配置移動を簡単にするために必要
    [SerializeField]
    private GameObject buttonRoot;

    [SerializeField]
    private Button directionButton;

    // 切り替えボタン設置箇所
    private Vector3[] basePositions = new Vector3[4];

    // 切り替えボタン
    private Button[] directionButtons = new Button[4];

    // 決定時のアクション
    private Action[] onDecides = new Action[4];

    void Awake()
    {
        // 説明テキストの更新
        text.text = GameString.GetString(Message.Common_msg.EXTEND_DIRECTION_SELECTING_MESSAGE);
    }

    // セットアップ
    public void Setup(RectArea range, Action[] actions)
    {
        // ボタン表示位置の計算。
        basePositions[0] = GridFacade.GridToWorld(new Vector2(range.x - 1, range.y - 1));
        basePositions[1] = GridFacade.GridToWorld(new Vector2(range.maxX + 1, range.y - 1));
        basePositions[2] = GridFacade.GridToWorld(new Vector2(range.maxX + 1, range.maxY + 1));
        basePositions[3] = GridFacade.GridToWorld(new Vector2(range.x - 1, range.maxY + 1));

        // 拡張可能か判定してボタンを生成
        actions.CopyTo(onDecides, 0);

        Button btn = null;

        // Each Setup call spawns new buttons and overwrites these slots; earlier buttons stay
        // under buttonRoot.
        if (onDecides[0] != null)
        {
            // Clones are made while the template is still active; the template is hidden only at
            // the end, after all copies exist.
            btn = Instantiate(directionButton.gameObject).GetComponent<Button>();
            // ルートオブジェクト直下にならべる
            btn.transform.parent = buttonRoot.transform;
            // ０スケールから大きく
            btn.transform.localScale = Vector3.zero;
            // Grows the button from zero to full size over one second, then calls
            // OnCompleteArrowAppear on this object with the button.
            iTween.ScaleTo(btn.gameObject, iTween.Hash(
                "scale", Vector3.one,
                "time", 1.0f,
                "easetype", iTween.EaseType.easeOutBack,
                "oncomplete", "OnCompleteArrowAppear",
                "oncompletetarget", gameObject,
                "oncompleteparams", btn
            ));
            directionButtons[0] = btn;
        }

        if (onDecides[1] != null)
        {
            btn = Instantiate(directionButton.gameObject).GetComponent<Button>();
            // ルートオブジェクト直下にならべる
            btn.transform.parent = buttonRoot.transform;
            // ０スケールから大きく
            btn.transform.localScale = Vector3.zero;
            // Button 1 uses the template's sprite mirrored; buttons 2 and 3 switch to another
            // sprite, and button 3 is mirrored as well.
            btn.GetComponent<tk2dSprite>().FlipX = true;
            iTween.ScaleTo(btn.gameObject, iTween.Hash(
                "scale", Vector3.one,
                "time", 1.0f,
                "easetype", iTween.EaseType.easeOutBack,
                "oncomplete", "OnCompleteArrowAppear",
                "oncompletetarget", gameObject,
                "oncompleteparams", btn
            ));
            directionButtons[1] = btn;
        }

        if (onDecides[2] != null)
        {
            btn = Instantiate(directionButton.gameObject).GetComponent<Button>();
            // ルートオブジェクト直下にならべる
            btn.transform.parent = buttonRoot.transform;
            // ０スケールから大きく
            btn.transform.localScale = Vector3.zero;
            var spr = btn.GetComponent<tk2dSprite>();
            spr.SetSprite("CB_UI_Icon_ExpansionArrow01_A_001");
            iTween.ScaleTo(btn.gameObject, iTween.Hash(
                "scale", Vector3.one,
                "time", 1.0f,
                "easetype", iTween.EaseType.easeOutBack,
                "oncomplete", "OnCompleteArrowAppear",
                "oncompletetarget", gameObject,
                "oncompleteparams", btn
            ));
            directionButtons[2] = btn;
        }

        if (onDecides[3] != null)
        {
            btn = Instantiate(directionButton.gameObject).GetComponent<Button>();
            // ルートオブジェクト直下にならべる
            btn.transform.parent = buttonRoot.transform;
            // ０スケールから大きく
            btn.transform.localScale = Vector3.zero;
            var spr = btn.GetComponent<tk2dSprite>();
            spr.SetSprite("CB_UI_Icon_ExpansionArrow01_A_001");
            spr.FlipX = true;
            iTween.ScaleTo(btn.gameObject, iTween.Hash(
                "scale", Vector3.one,
                "time", 1.0f,
                "easetype", iTween.EaseType.easeOutBack,
                "oncomplete", "OnCompleteArrowAppear",
                "oncompletetarget", gameObject,
                "oncompleteparams", btn
            ));
            directionButtons[3] = btn;
        }

        // オリジナルは非表示に
        directionButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts an endless pulse between full size and 1.2 times full size, half a second each way.
    /// </summary>
    void OnCompleteArrowAppear(Button btn)
    {
        iTween.ScaleTo(btn.gameObject, iTween.Hash(
            "scale", Vector3.one * 1.2f,
            "time", 0.5f,
            "easetype", iTween.EaseType.easeOutQuad,
            "looptype", iTween.LoopType.pingPong
        ));
    }
    protected void LateUpdate()
    {
        // ボタンをスクリーン座標に変換して配置する。
        var cam = GridCamera.Instance;
        var cmr = GameUI.Instance.GUICamera;
        Vector3 vec = Vector3.zero;
        if (directionButtons[0] != null)
        {
            // Button 0 sits at the midpoint of corners 0 and 1, the y-1 side; button 1 is on the
            // maxX+1 side, button 2 on the x-1 side and button 3 on the maxY+1 side. With x=2,
            // y=3, maxX=5, maxY=6, button 0 goes between the world points of grid (1,2) and (6,2).
            vec = cmr.ScreenToWorldPoint(cam.WorldToScreen((basePositions[0] + basePositions[1]) * 0.5f));
            // Depth is forced to 0 so every button lies on the same UI plane.
            vec.z = 0.0f;
            directionButtons[0].transform.position = vec;
        }
        if (directionButtons[1] != null)
        {
            vec = cmr.ScreenToWorldPoint(cam.WorldToScreen((basePositions[1] + basePositions[2]) * 0.5f));
            vec.z = 0.0f;
            directionButtons[1].transform.position = vec;
        }
        if (directionButtons[2] != null)
        {
            vec = cmr.ScreenToWorldPoint(cam.WorldToScreen((basePositions[0] + basePositions[3]) * 0.5f));
            vec.z = 0.0f;
            directionButtons[2].transform.position = vec;
        }
        if (directionButtons[3] != null)
        {
            vec = cmr.ScreenToWorldPoint(cam.WorldToScreen((basePositions[2] + basePositions[3]) * 0.5f));
            vec.z = 0.0f;
            directionButtons[3].transform.position = vec;
        }
    }

    // 拡張ボタン押下.
    void OnDecideDirection(Button btn)
    {
        // A linear search over the four slots finds the pressed button; a button not in the array
        // leaves index -1, and nothing runs.
        int index = -1;
        int count = 0;

        foreach (var it in directionButtons)
        {
            if (it == btn)
            {
                index = count;
                break;
            }
            ++count;
        }

        if (index == -1)
        {
            return;
        }

        // 登録済みのコールバックを呼び出し.
        if (onDecides[index] != null)
        {
            onDecides[index]();
        }
    }

    public void VisibleMenu()
    {
        Foreground.gameObject.SetActive(true);
        // The buttons are children of buttonRoot, so this shows or hides them together with the
        // foreground.
        buttonRoot.SetActive(true);
    }

    public void InvisibleMenu()
    {
        Foreground.gameObject.SetActive(false);
        buttonRoot.SetActive(false);
    }

    public void PlayHideArrow()
    {
        // Shrinks each spawned button to zero over half a second. The buttons stay in the array,
        // so LateUpdate still positions them and a press still matches.
        if (directionButtons[0] != null)
        {
            iTween.ScaleTo(directionButtons[0].gameObject, iTween.Hash(
                "scale", Vector3.zero,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeInBack
            ));
        }
        if (directionButtons[1] != null)
        {
            iTween.ScaleTo(directionButtons[1].gameObject, iTween.Hash(
                "scale", Vector3.zero,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeInBack
            ));
        }
        if (directionButtons[2] != null)
        {
            iTween.ScaleTo(directionButtons[2].gameObject, iTween.Hash(
                "scale", Vector3.zero,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeInBack
            ));
        }
        if (directionButtons[3] != null)
        {
            iTween.ScaleTo(directionButtons[3].gameObject, iTween.Hash(
                "scale", Vector3.zero,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeInBack
            ));
        }
    }

    // 拡張キャンセル
    void OnClose()
    {
        Hide();
    }
}
