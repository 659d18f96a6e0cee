/*
 * Shows a bound integer as text with digit separators on a TextMesh or tk2dTextMesh, and can count
 * the shown number toward each new value. Refresh takes each new value and, when the change is in
 * an enabled direction, sets the start value and a timer, which may start negative to give a
 * delay. Update then advances that timer each frame and writes the value between the start and the
 * target. The first Refresh after Awake only shows the value, with no counting.
 */
using UnityEngine;
using System.Collections;
using President.Models;
using President.Grid;
using President.Views;
using System.Collections.Generic;

namespace President.Binders
{
	public class NumericBinder : Binder
	{
		#region Serialize Fields

		[SerializeField] string m_targetPath;
		/// <summary>
		/// Time into the count. Negative values are a delay still running, and values past
		/// m_countUpTime mean the count is over.
		/// </summary>
		[SerializeField] float  __time = 1.0f;
		[SerializeField] bool m_countUp = false;
		[SerializeField] float m_countUpDelay;
		[SerializeField] float m_countDownDelay;
		[SerializeField] bool  m_enableCountDownDelay = false;
		[SerializeField] float m_countUpTime;
		/// <summary>
		/// Value the current count starts from, which is the target in force when the count began.
		/// </summary>
		[SerializeField] int __fromValue;
		/// <summary>
		/// Target value from the last Refresh that parsed.
		/// </summary>
		[SerializeField] int __value;
		[SerializeField] bool m_enableWhenCountUp = true;
		[SerializeField] bool m_enableWhenCountDown = false;

		#endregion

		#region Private Member

		TextMesh m_textMesh;
		tk2dTextMesh m_tk2dTextMesh;
		bool m_initialized = false;
        #endregion

        #region implemnts Binder abstract

        public override IEnumerable<string> GetTargets()
        {
            yield return m_targetPath;
        }

        protected override void AwakeImpl()
		{
            m_textMesh = GetComponent<TextMesh>();
            m_tk2dTextMesh = GetComponent<tk2dTextMesh>();
		}

		public override void Refresh()
		{
			// The bound value is formatted and parsed back, so only values whose text is an
			// integer get through. Anything else leaves the display as it was.
			var oriStr = string.Format("{0}",GetValue(m_targetPath));

            int rivalue = 0;
            if (int.TryParse(oriStr, out rivalue) == false){
                return;
            }

            string value = NumericValueFormatter.FormatNumericSeparatorForGameUI(rivalue);
			if(m_initialized == false)
			{
				m_initialized = true;
				__value = rivalue;
				// Setting the timer to the end lets Update draw the final value once, since it
				// only stops after the timer is past m_countUpTime.
				__time = m_countUpTime;
				SetText(value);
			}
			else
			{

                if (__value == rivalue){
                    return;
                }
                var isCountUp = __value < rivalue;
				if(m_countUp && ((isCountUp == false && m_enableWhenCountDown) || (isCountUp == true && m_enableWhenCountUp)))
				{
					// A change during a running count restarts it at time 0 from the previous
					// target, not from the number on screen. If the timer is at 0 or still in a
					// delay, it is left as it is.
					if(__time > 0 && __time < m_countUpTime)
					{
						// Start from current value
						__time = 0; // Reset time
					}
					else if(__time >= m_countUpTime)
					{
						if(m_enableCountDownDelay == false)
						{
							// Example: going from 100 to 200 with m_countUpDelay 0.5 and
							// m_countUpTime 1 sets the timer to -0.5. After 1 second it is 0.5 and
							// the text shows 150.
							__time = -m_countUpDelay;
						}
						else
						{
							__time = (isCountUp == false) ? -m_countDownDelay : -m_countUpDelay;
						}
					}

					__fromValue = __value;
				}
				else
				{
					// Counting is off or the direction is disabled, so the new value is shown at
					// once.
					__time = m_countUpTime;
					SetText(value);
				}

				__value = rivalue;
           }
		}

		#endregion

		private void SetText(string text)
		{
			if(m_textMesh)
			{
                TextMeshUtility.SetText(m_textMesh, text);
            }
			if(m_tk2dTextMesh)
			{
                TextMeshUtility.SetText(m_tk2dTextMesh, text);
            }
		}

		private void Update()
		{
			if(m_countUp == false || __time > m_countUpTime)
			{
				return;
			}

			__time += Time.deltaTime;

			// The timer has already been advanced, so a delay ends by itself as frame time adds
			// up.
			if(__time < 0) // Delay is enabled.
			{
				return;
			}

			// Mathf.Lerp clamps its fraction to 0..1, so the last frame shows exactly __value. The
			// int cast truncates the steps in between.
			var currValue = (int)Mathf.Lerp(__fromValue, __value, __time / m_countUpTime);
            SetText(NumericValueFormatter.FormatNumericSeparatorForGameUI(currValue));
		}
	}
}
