/*
 * Declares an empty view model with no state or behavior of its own.
 */
using President.Models;
using UnityEngine;

namespace President.ViewModels
{
    public class StoreGachaViewModel : ViewModel
    {
    }
}
