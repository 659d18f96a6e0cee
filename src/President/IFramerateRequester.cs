/*
 * Contract for objects that report a FramerateController.State when GetRate is called.
 */
namespace President
{
    public interface IFramerateRequester
    {
        FramerateController.State GetRate();
    }
}
