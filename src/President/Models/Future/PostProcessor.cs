/*
 * Base for work that runs whenever the next event is recomputed: GetNextEvent calls PostProcess
 * and returns Never, so the processor is never due and Take throws.
 */
namespace President.Models.Future
{
    public abstract class PostProcessor : Takable<object>
    {
        protected override Event GetNextEvent()
        {
            PostProcess();
            return Never;
        }

        protected override void Take(object context)
        {
            throw new System.InvalidOperationException("postprocesser can't take");
        }

        protected abstract void PostProcess();
    }
}
