/*
 * Rebuilds a Table from a view-model collection like the plain table binder, but first sets the
 * table's column length so rows are laid out to a chosen count. Elements are re-created on every
 * Refresh, and the column length is set before the table is cleared and refilled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.ViewModels;

namespace President.Binders
{
    public class TableCenteringBinder : Binder
    {
        [SerializeField]
        string m_targetPath;
        [SerializeField]
        GameObject m_elementPrefab;
        [SerializeField]
        int m_maxColumnLength;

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

                    // Defaults to one column per item, and a positive m_maxColumnLength overrides
                    // it: 7 items with 0 gives 7, and 7 items with 4 gives 4. An empty list with 0
                    // passes 0.
                    var columnLength = targets.Count;
                    if (m_maxColumnLength > 0)
                    {
                        columnLength = m_maxColumnLength;
                    }

                    table.SetColumnLength(columnLength);
                    table.Clear();
                    foreach (var vm in targets)
                    {
                        var bindingContext = table.Add<BindingContext>(m_elementPrefab);
                        bindingContext.SetViewModel(vm);
                    }
                }
            }
        }
    }
}
