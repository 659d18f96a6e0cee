/*
 * Description getter whose returned text may depend on the Type passed in.
 */
using System;

namespace President
{
    public interface IHasDescriptionWithTypeAttribute
    {
        string GetDescription(Type t);
    }
}
