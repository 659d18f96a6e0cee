/*
 * Wraps a HappeningModel passed to the constructor and returns that same reference through the
 * read-only Model property, so views bound to this view model can read it.
 */
using UnityEngine;

using President.ViewModels;
using President.Models;
using President.Views;

namespace Assets.President.ViewModels
{
    public class HappeningCompleteViewModel : ViewModel
    {
        HappeningModel happeningModel;
        
        public HappeningCompleteViewModel(HappeningModel model)
        {
            happeningModel = model;
        }

        public HappeningModel Model
        {
            get
            {
                return happeningModel;
            }
        }
    }
}
