/*
 * Shows a population count with a progress bar toward the next level, and counts up smoothly when
 * the population changes. Initialize sets the shown level and population and draws at once.
 * UpdatePopulation sets a new target and restarts the clock. Update moves the shown value along
 * m_countUpCurve over m_countUpTime seconds, redrawing through SetValue, and holds a Locker on the
 * app's event queue until the count-up ends.
 */
using UnityEngine;
using Core;
using President.Models;
using President.Models.Defs;

using President;

namespace Game.Scripts.UI {
  public class PeopleBar : MonoBehaviour {
    [SerializeField]
    protected tk2dTextMesh m_nextPeople;
  
    [SerializeField]
    protected tk2dTextMesh m_currentPeople;
  
    [SerializeField]
    protected tk2dTextMesh m_level;
  
    [SerializeField]
    protected ProgressBar m_bar;
  
    [SerializeField]
    protected float m_countUpTime = 1f;
  
    [SerializeField]
    protected AnimationCurve m_countUpCurve;
    
    /// <summary>
    /// Level and population now on screen. The population is fractional during a count-up, and only
    /// SetValue moves the level on.
    /// </summary>
    private LevelDef m_displayLevel;
    private float m_displayPopulation;
  
    private Locker m_locker;
    private float m_time = 0f;
    private int m_fromPopulation;
    private int m_toPopulation;
  
    private bool initialized = false;
  
    public void Initialize(int level, int population) {
      m_displayLevel = Def<LevelDef>.Get(level);
  
      m_displayPopulation = population;
      m_fromPopulation = population;
      m_toPopulation = population;
      
      initialized = true;
      SetValue();
    }
  
    public void UpdatePopulation(int population) {
      if (m_toPopulation == population) {
        return;
      }
  
      m_time = 0f;
      // A new count-up starts from the value on screen, truncated: a display of 149.7 starts it at
      // 149.
      m_fromPopulation = (int)m_displayPopulation;
      m_toPopulation = population;
    }
  
    protected void Update() {
      if (President.App.Main.Instance.eventQueue == null) {
        return;
      }
  
      // m_time starts at 0, so a count-up with equal ends also runs just after creation. The lock
      // is held until m_time passes m_countUpTime.
      if (m_time > m_countUpTime) {
        if (m_locker != null) {
          m_locker.Unlock();
          m_locker = null;
        }
  
        return;
      }
  
      if (m_locker == null) {
        m_locker = LockExtensions.Lock(President.App.Main.Instance.eventQueue);
      }
  
      m_time += Time.deltaTime;
      float p = m_countUpCurve.Evaluate(m_time / m_countUpTime);
      
      m_displayPopulation = Mathf.Lerp(m_fromPopulation, m_toPopulation, p);
  
      if (initialized == true) {
        SetValue();
      }
    }
  
    private void SetValue() {
      LevelDef nextLevel = m_displayLevel.GetNextLevel() ?? m_displayLevel;
      
      // Advances at most one level per call, so a jump past several thresholds catches up one
      // level per frame. At the top level, nextLevel is the level itself.
      if(nextLevel.people <= m_displayPopulation) {
        m_displayLevel = nextLevel;
        nextLevel = m_displayLevel.GetNextLevel() ?? m_displayLevel;
      }
  
      // Bar values are relative to the current level: with thresholds 100 and 250 and 175 shown,
      // Total is 150 and Current is 75.
      int totalPopulation = nextLevel.people - m_displayLevel.people;
      float currentPopulation = m_displayPopulation - m_displayLevel.people;
      int displayNumber = (int)Mathf.Round(m_displayPopulation);
      
      TextMeshUtility.SetText(m_nextPeople, "/" + President.Views.NumericValueFormatter.FormatNumericSeparatorForGameUI(nextLevel.people), string.Empty);
      TextMeshUtility.SetText(m_currentPeople, President.Views.NumericValueFormatter.FormatNumericSeparatorForGameUI(displayNumber), string.Empty);
  
      TextMeshUtility.SetText(m_level, m_displayLevel.id.ToString(), string.Empty);
  
      m_bar.Total = totalPopulation;
      m_bar.Current = currentPopulation;
      m_bar.UpdateProgress();
    }
  }
}
