/*
 * Presents one saved layout slot: its name, whether it holds any buildings, and a screenshot
 * texture. Load, edit and rename actions are handed to the panel view model that created it.
 */
using System;
using President.Common;
using President.ViewModels;
using UnityEngine;

namespace President.App.MainStates {

public class EditSaveDataViewModel : ViewModel
{
  private EditPanelViewModel m_panel;
  private EditSaveDataModel m_data;
  private Texture2D m_image;

  public EditSaveDataViewModel(EditSaveDataModel data, EditPanelViewModel p) : base(p) {
    m_panel = p;
    m_data = data;
  }

  /// <summary>
  /// Built on first read at a quarter of the screen size. When no screenshot bytes are stored the
  /// blank texture is kept, so the read is not repeated.
  /// </summary>
  public Texture2D image {
    get {
      if (m_image == null) {
        Texture2D texture = new Texture2D(Screen.width / 4, Screen.height / 4, TextureFormat.ARGB32, false, true);
        byte[] bytes = m_data.ReadScreenShow();
        if (bytes != null && bytes.Length > 0) {
          texture.LoadImage(bytes);
        }
        m_image = texture;
      }
      return m_image;
    }
  }

  public String name {
    get { return m_data.name; }
  }

  public Boolean isNoData {
    get { return m_data.buildings.Count == 0; }
  }

  public String nodataMessage {
    get { return GameString.GetString(Message.Common_msg.EDIT_NO_DATA); }
  }

  public void OnLoad() {
    m_panel.OnLoad(m_data);
  }

  public void OnEdit() {
    m_panel.OnEdit(m_data);
  }

  public void OnInputName(object arg) {
    m_panel.OnInput(m_data, (String)arg);
    // Marked dirty after the rename so the shown name refreshes.
    SetDirty();
  }

  /// <summary>
  /// Unity textures must be destroyed explicitly, and clearing the field lets a later read build a
  /// new one.
  /// </summary>
  public override void Dispose() {
    if (m_image != null) {
      UnityEngine.Object.Destroy(m_image);
      m_image = null;
    }
  }
}

}
