/*
 * Rebuilds a Table component's rows from a view-model collection found at one binding path. On
 * Refresh it reads the value at m_targetPath and prefers a children-providing object over a plain
 * enumerable. It then empties the table and adds one instance of the element prefab for each view
 * model, giving that instance its view model.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.ViewModels;

namespace President.Binders
{
    public class TableBinder : Binder
    {
        [SerializeField]
        string m_targetPath;
        [SerializeField]
        GameObject m_elementPrefab;

        public override IEnumerable<string> GetTargets()
        {
            yield return m_targetPath;
        }

        public override void Refresh()
        {
            var target = GetValue(m_targetPath);

            var table = GetComponent<Table>();
            // Null or any other kind of value fails both checks, so the table keeps its current
            // rows.
            if ((target is IHasChildren) || (target is IEnumerable))
            {
                if (table != null)
                {
                    List<ViewModel> targets;
                    if (target is IHasChildren)
                    {
                        targets = (target as IHasChildren).GetChildren().ToList();
                    }
                    else {
                        targets = ((target as IEnumerable).Cast<ViewModel>()).ToList();
                    }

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
