
/*
 * Executes an ExtendLandByCoinAction from pastRange to range, passing price.coin cast to int, and
 * returns the result of Execute.
 */
namespace President.Models
{
	internal static class ExtendLandByCoinActionExtensions
	{
		public static ExtendLandByCoinAction ExtendByCoin(this UserModel user, RectArea pastRange, RectArea range, PriceModel price)
		{
			var action = new ExtendLandByCoinAction(pastRange, range, (int)price.coin);
			return user.Execute(action);
		}
	}
}
