/*
 * A title sub-state with no behaviour beyond Base.
 */
using UnityEngine;
using President.ViewModels;

namespace President.App.MainStates.TitleStates {
  public class TitleMainState : Base {
  }

}
