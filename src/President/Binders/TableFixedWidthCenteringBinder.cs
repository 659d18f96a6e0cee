/*
 * Rebuilds a Table from a view-model collection and splits a fixed total width evenly among the
 * elements in one column run. On Refresh it sets the element width and column length, clears the
 * table, then adds, binds and activates one prefab instance per view model. While selected in the
 * editor, it draws a red wire box of the total width.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.ViewModels;

namespace President.Binders
{
    public class TableFixedWidthCenteringBinder : Binder
    {
        [SerializeField]
        string m_targetPath;
        [SerializeField]
        GameObject m_elementPrefab;
        [SerializeField]
        int m_maxWidth;

        public override IEnumerable<string> GetTargets()
        {
            yield return m_targetPath;
        }

        public override void Refresh()
        {
            var target = GetValue(m_targetPath);

            var table = GetComponent<Table>();
            if ((target is IHasChildren) || (target is IEnumerable))
            {
                if (table != null)
                {
                    List<ViewModel> targets;
                    if (target is IHasChildren)
                    {
                        targets = (target as IHasChildren).GetChildren().ToList();
                    }
                    else
                    {
                        targets = ((target as IEnumerable).Cast<ViewModel>()).ToList();
                    }

                    var columnLength = targets.Count;
                    // Rounded share of the total width: 600 over 4 items gives 150, and 600 over 7
                    // gives 85.71, which rounds to 86.
                    var elementWidth = Mathf.RoundToInt((float)m_maxWidth / columnLength);

                    table.SetElementWidth(elementWidth);
                    table.SetColumnLength(columnLength);
                    table.Clear();
                    foreach (var vm in targets)
                    {
                        var bindingContext = table.Add<BindingContext>(m_elementPrefab);
                        bindingContext.SetViewModel(vm);
                        // Activated after the view model is set, whatever active state the
                        // instance had when added.
                        bindingContext.gameObject.SetActive(true);
                    }
                }
            }
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(transform.position, new Vector3(m_maxWidth, 10, 10));
        }
    }
}
