/*
 * Tints a temporary building by its owner. On each building update it picks a color and effect and
 * pushes them through IColorProvider into its own color container.
 */
using UnityEngine;

using President.Models;

namespace President.Grid {
public class TemporaryBuildingOwnerColorController : BuildingHandler, IColorProvider
{
  private ColorContainer m_color = new ColorContainer();
  ColorContainer IColorProvider.color { get { return m_color; } }

  public override void OnUpdateBuilding(BuildingModel.Event evt) {
    var color = GetOwnerColor();
    IColorProviderExtensions.UpdateColor(this, color.first, color.second.whiteAdd, color.second.gray);
  }

  /// <summary>
  /// Gives white with no effect for non-temporary models, missing or virtual owners, no session,
  /// and the session's own user. Gives gray when the owner cannot be resolved from the session.
  /// Otherwise gives the owner's building color, with the second ColorEffect value set to 1 unless
  /// that color is white.
  /// </summary>
  STuple<Color, ColorEffect> GetOwnerColor() {
    TemporaryBuildingModel m = building.model as TemporaryBuildingModel;
    if( m == null )
      return STuple.Create( Color.white, new ColorEffect(0.0f, 0.0f) );

    if( m.user == null ||
        m.isVirtual )
      return STuple.Create( Color.white, new ColorEffect(0.0f, 0.0f) );

    if( facade.session == null )
      return STuple.Create( Color.white, new ColorEffect(0.0f, 0.0f) );

    var user = m.user.GetValue(facade.session);
    if( user == null )
      return STuple.Create( new Color(0.5f, 0.5f, 0.5f, 1.0f), new ColorEffect(0.0f, 0.0f) );

    if( user.IsSameUser(facade.session.user) )
      return STuple.Create( Color.white, new ColorEffect(0.0f, 0.0f) );
    
    var c = user.buildingColor.color;
    return STuple.Create( c, new ColorEffect(0.0f, c == Color.white ? 0 : 1) );
  }

  public override bool DispatchMultiple() {
    return false;
  }

  protected override void OnReleaseImpl() {
    // A fresh container replaces the old one so no tint from this building stays in it.
    m_color = new ColorContainer();
  }
}

} // president.grid namespace
