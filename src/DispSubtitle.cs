/*
 * Draws a subtitle band along the bottom of parentCamera's view: each frame, Update stretches the
 * background sprite and places the text at fixed viewport fractions. DispMessage shows a localized
 * opening line chosen by a numeric id, and EraseMessage hides the text. Remove stops that
 * per-frame placement and slides dispRoot down out of view.
 */
using UnityEngine;


public class DispSubtitle : MonoBehaviour {

  [SerializeField] private GameObject dispRoot = null;
  [SerializeField] private tk2dSlicedSprite bg = null;
  [SerializeField] private TextMeshHelper text = null;
  [System.NonSerialized]
  public Camera parentCamera = null;

  private bool isErase = false;
  public TextMeshHelper Text {
    get {
      return text;
    }
  }

  /// <summary>
  /// The background spans the full viewport width and the band from viewport y 0 to 0.32, with its
  /// centre x on screen centre. The text sits at y 0.14. They are offset 10 and 5 units from the
  /// camera's z, so they are never at the same depth.
  /// </summary>
  private void Update() {
    if (isErase) {
      return;
    }

    // 一番下のy軸中央。
    var bottomBase = parentCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.32f));
    var bottomCenter = parentCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.0f));
    var bottomLeft = parentCamera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f));
    var bottomRight = parentCamera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f));
    var textPos = parentCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.14f));
    bg.dimensions = new Vector2(Mathf.Abs(bottomRight.x - bottomLeft.x), Mathf.Abs(bottomBase.y - bottomCenter.y));
    bg.transform.position = new Vector3((bottomBase.x + bottomCenter.x) * 0.5f, bottomCenter.y, parentCamera.transform.position.z + 10.0f);
    text.transform.position = new Vector3(textPos.x, textPos.y, parentCamera.transform.position.z + 5.0f);
  }

  private void DispMessage(string id_str) {
    // Ids are 1-based: "3" shows OPENING_MESSAGE_01 + 2. A non-numeric id leaves the text as it is.
    int id = 0;
    if (!int.TryParse(id_str, out id)) {
      return;
    }

    text.gameObject.SetActive(true);
    text.SetText(GameString.GetString((Message.Common_msg)((int)Message.Common_msg.OPENING_MESSAGE_01 + (id - 1))), string.Empty);
  }

  private void EraseMessage() {
    text.gameObject.SetActive(false);
  }

  /// <summary>
  /// isErase is set first because Update writes bg and text world positions every frame, which
  /// would override any movement they inherit from dispRoot during the 0.5 s ease-in drop of 20
  /// units.
  /// </summary>
  private void Remove() {
    isErase = true;
    iTween.MoveTo(dispRoot, iTween.Hash("y", dispRoot.transform.position.y - 20.0f, "time", 0.5f, "easetype", iTween.EaseType.easeInQuad));
  }
}
