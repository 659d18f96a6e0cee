using System.Collections.Generic;
using President.Models;
using President.Tutorial.Defs;

namespace President.Tutorial
{
    /// <summary>
    /// A set of tutorial instructions that TutorialController runs one after another.
    /// </summary>
    public interface IInstructionsProvider
    {
        List<TutorialInstruction> instructions { get; }
        bool lockGameUIButtons { get; }
        IEnumerable<FeatureType> lockFeatures { get; }
        bool cleanUpAfterInstructions { get; }
        bool lockActionSender { get; }
        bool persistent { get; }
    }
}
