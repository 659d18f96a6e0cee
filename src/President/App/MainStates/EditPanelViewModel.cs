/*
 * Keeps the player's saved layout slots for the current area. The constructor pads the stored list
 * until this area has as many slots as the user's layout count, saves it, and wraps each of the
 * area's slots in a child view model. The children send load, edit and rename actions back here.
 * Load and edit are raised again as events for the owning state, and a rename trims the name and
 * saves once more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using President.Common;
using President.Models;
using President.ViewModels;

namespace President.App.MainStates {

public class EditPanelViewModel : BasicViewModel
{
  private List<ViewModel> m_saveData;

  public event Action<EditSaveDataModel> OnLoadSaveData = data => { };
  public event Action<EditSaveDataModel> OnEditSaveData = data => { };

  public EditPanelViewModel() : base() {
    int area = Session.current.user.areaId;
    List<EditSaveDataModel> list = SingletonBehaviour<Main>.Instance.playerPrefsModel.fieldSaveData ?? new List<EditSaveDataModel>();
    // Padding example: with layoutCount 3 and one existing slot for this area, two slots are
    // added. Ids and name suffixes come from the count of the whole list across all areas, so a
    // list holding one entry gives the new slot id 1 and a name ending in "2".
    while (list.Count(d => d.areaId == area) < Session.current.user.layout.layoutCount) {
      string name = GameString.GetString(Message.Common_msg.EDIT_SAVEDATA_NAME);
      if (list.Count >= 1) {
        name = name + (list.Count + 1);
      }
      EditSaveDataModel data = new EditSaveDataModel();
      data.id = list.Count;
      data.areaId = area;
      data.name = name;
      data.buildings = new List<BuildingSaveDataModel>();
      list.Add(data);
    }
    SingletonBehaviour<Main>.Instance.playerPrefsModel.fieldSaveData = list;
    SingletonBehaviour<Main>.Instance.playerPrefsModel.Save();
    m_saveData = list.Where(d => d.areaId == area)
                     .Select(s => new EditSaveDataViewModel(s, this))
                     .OfType<ViewModel>()
                     .ToList();
  }

  public IEnumerable<ViewModel> saveData {
    get {
      // Yields at most layoutCount slots and stops early if fewer exist, so slots past a lowered
      // count are still held but not shown.
      for (int i = 0; i < Session.current.user.layout.layoutCount; i++) {
        if (m_saveData.Count <= i) {
          yield break;
        }
        yield return m_saveData[i];
      }
    }
  }

  public int saveDataNum {
    // Enumerates the slots again on every read.
    get { return saveData.Count(); }
  }

  public void OnLoad(EditSaveDataModel data) {
    OnLoadSaveData.SafeInvoke(data);
  }

  public void OnEdit(EditSaveDataModel data) {
    OnEditSaveData.SafeInvoke(data);
  }

  public void OnInput(EditSaveDataModel data, String input) {
    data.name = PanelAgreement.TrimNameString(input);
    SingletonBehaviour<Main>.Instance.playerPrefsModel.Save();
  }
}

}
