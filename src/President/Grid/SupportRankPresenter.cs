/*
 * Marked obsolete. It only exposes an empty color container through IColorProvider and releases
 * nothing.
 */
using UnityEngine;
using System;

namespace President.Grid {
[Obsolete]
public class SupportRankPresenter : BuildingHandler, IColorProvider
{
  private ColorContainer m_color = new ColorContainer();
  ColorContainer IColorProvider.color { get { return m_color; } }

  protected override void OnReleaseImpl() {
  }
}
}
