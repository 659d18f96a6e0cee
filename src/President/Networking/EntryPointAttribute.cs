using System;

namespace President.Networking
{
	/// <summary>
	/// The path of an API on the game server, e.g. "/users/login"; requests go to
	/// "/ajax" + path. regeionApiKey (the path) is the key under which /settings/region names the
	/// region serving this API; defaultRegion is used when no region is known.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class EntryPointAttribute : Attribute, IHasDescriptionAttribute
	{
		public const string prefix = "/ajax";

		public EntryPointAttribute(string partialUrl)
		{
			this.partialUrl = partialUrl;
		}

		public EntryPointAttribute(string partialUrl, string description) : this(partialUrl)
		{
			this.description = description;
		}

		public EntryPointAttribute(string partialUrl, string description, string defaultRegion) : this(partialUrl, description)
		{
			this.defaultRegion = defaultRegion;
		}

		public string partialUrl { get; private set; }

		public string description { get; private set; }

		public string defaultRegion { get; private set; }

		public virtual string prefixedPartialUrl { get { return prefix + partialUrl; } }

		public string regeionApiKey { get { return partialUrl; } }
	}

	/// <summary>
	/// A debug API whose path is given whole, already under "/ajax".
	/// </summary>
	public class DebugEntryPointAttribute : EntryPointAttribute
	{
		public DebugEntryPointAttribute(string partialUrl) : base(partialUrl)
		{
		}

		public override string prefixedPartialUrl { get { return partialUrl; } }
	}
}
