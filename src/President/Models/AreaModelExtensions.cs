/*
 * Turns each user into an AreaModel lazily, so the Select runs again every time the result is
 * enumerated.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    static class AreaModelExtensions
    {
        public static IEnumerable<AreaModel> CreateResult(this IEnumerable<UserModel> users)
        {
            return users.Select(x => new AreaModel(x));
        }
    }
}
