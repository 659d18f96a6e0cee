/*
 * Contract with a single parameterless Validate method that returns nothing.
 */
namespace President
{
    public interface IValidatable
    {
        void Validate();
    }
}
