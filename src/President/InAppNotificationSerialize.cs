/*
 * Exception types for serialized data that does not match the expected scheme: a field that was
 * not set, or a subclass label that is not valid for a type. Message joins the subclass's
 * CreateMessage text, a separator line and the stack trace, and the SerializationContext stays on
 * the exception.
 */
using System;

namespace President {
	public abstract class InconsistentSchemeException : Exception {
		public SerializationContext context;
		public InconsistentSchemeException(SerializationContext context) { this.context = context; }
		protected abstract string CreateMessage();
		/// <summary>
		/// StackTrace is null until the exception is thrown, so reading Message before a throw
		/// leaves the detail part empty.
		/// </summary>
		public override string Message { get { return string.Format("{0}\n============\n{1}", CreateMessage(), CreateDetailedMessage()); } }
		string CreateDetailedMessage() {
			return StackTrace;
		}
	}
	public class FieldNotFoundException : InconsistentSchemeException {
		public Type type;
		public string field;
		public FieldNotFoundException(SerializationContext context, Type type, string field) : base(context) { this.type = type; this.field = field; }
		protected override string CreateMessage() { return string.Format("{0}に{1}がセットされていません", type, field); }
	}
	public class SubClassNotFoundException : InconsistentSchemeException {
		public Type type;
		public object label;
		public SubClassNotFoundException(SerializationContext context, Type type, object label) : base(context) { this.type = type; this.label = label; }
		protected override string CreateMessage() { return string.Format("{0}に対して不正なサブクラス({1})が指定されています", type, label); }
	}
}
