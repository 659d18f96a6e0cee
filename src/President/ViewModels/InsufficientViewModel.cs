/*
 * Reports which currency a payment lacked and lets subscribers attach forward and back commands.
 */
using President.Models;

namespace President.ViewModels
{
    public class InsufficientViewModel : ViewModel
    {
        /// <summary>
        /// Starting from empty delegates keeps both fields non-null even after every subscriber is
        /// removed.
        /// </summary>
        Command m_forward = ()=>{};
        Command m_back = ()=>{};

        public event Command OnForward{ 
			add{ m_forward += value; }
			remove { m_forward -= value; }
		}
        
		public event Command OnBack { 
			add{ m_back += value; }
			remove { m_back -= value; }
		}

        public InsufficientViewModel(PayableResult result)
        {
            coin = (result == PayableResult.InsufficientCoin);
            gold = (result == PayableResult.InsufficientGold);
        }

        public bool coin { get; private set; }
        public bool gold { get; private set; }
    }
}
