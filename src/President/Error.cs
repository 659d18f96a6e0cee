/*
 * Models an error outcome with a type, a display message, an extra detail string, an optional
 * exception and a numeric code. The base class reads its message from a deserialized translation
 * model unless a client message was set. NetworkError and ClientError replace that message with
 * localized common text and format their own codes. Shared static instances cover fixed cases, and
 * the factory methods build fresh instances that carry an exception or classify a raw message.
 */
namespace President
{
	using System;

	public class Error
	{
		[SerializableField("type")]
		protected ErrorType m_errorType;

		[SerializableField("message")]
		protected President.Models.TranslateModel m_message;

		private string m_clientMessage;

		[SerializableField("id")]
		protected int id;
		
		public Error()
		{
		}

		/// <summary>
		/// The message assignment goes through the virtual setter, so subclasses that pass
		/// string.Empty store an empty client message, which their own getters ignore.
		/// </summary>
		protected Error(string message, string extMessage, ErrorType errorType, bool isWWWError = false, System.Exception exception = null)
		{
			this.message = message;
			this.extMessage = extMessage;
			this.m_errorType = errorType;
			this.isWWWError = isWWWError;
			this.exception = exception;
		}

		public bool hasError
		{
			get
			{
				return this.m_errorType != ErrorType.NONE;
			}
		}

		/// <summary>
		/// UNKNOWN, FORCE_UPDATE and BANNED count as critical along with CRITICAL, so a ClientError
		/// from CreateUnknown is critical.
		/// </summary>
		public bool hasCriticalError
		{
			get
			{
				return this.m_errorType == ErrorType.CRITICAL || this.m_errorType == ErrorType.UNKNOWN || this.m_errorType == ErrorType.FORCE_UPDATE || this.m_errorType == ErrorType.BANNED;
			}
		}

		public bool hasUpdateRequest
		{
			get
			{
				return this.m_errorType == ErrorType.FORCE_UPDATE;
			}
		}

		public bool isWWWError
		{
			get; private set;
		}

		public ErrorType type
		{
			get
			{
				return this.m_errorType;
			}
		}

		public virtual string message
		{
			get
			{
				// A non-null client message wins even when empty; only when none was set does the
				// getter fall back to the deserialized translation.
				if (this.m_clientMessage != null)
				{
					return this.m_clientMessage;
				}
				return this.m_message.Value;
			}
			set
			{
				this.m_clientMessage = value;
			}
		}

		public virtual string code
		{
			get
			{
				// An id of 42 yields "[42]", and the default id yields "[0]".
				return "[" + this.id.ToString() + "]";
			}
		}

		public string extMessage
		{
			get; private set;
		}

		public System.Exception exception
		{
			get; private set;
		}

		public static Error SimulatedError = new ClientError("Simulated Error", ErrorType.CRITICAL, true);

		/// <summary>
		/// None is the only shared instance of the base class, and its "OK" message is read through
		/// the client-message path.
		/// </summary>
		public static Error None = new Error("OK", "None", ErrorType.NONE);

		public static Error Unknown = new ClientError("Unknown", ErrorType.UNKNOWN, true);

		public static Error FailedToDeserialize = new ClientError("Failed to deserialize", ErrorType.CRITICAL, true);

		public static Error CreateFailedToDeserialize(System.Exception e)
		{
			// FailedToDeserialize.message resolves through ClientError's override to the localized
			// client-error text, so that text becomes the new error's extMessage. A fresh instance
			// is needed to hold the exception and the code.
			return new ClientError(FailedToDeserialize.message, FailedToDeserialize.type, false, e, ClientErrorCode.FAILED_TO_DESERIALIZE);
		}

		public static Error FailedToCreateWebSocketConnection = new NetworkError("Failed to create websocket connection", ErrorType.CRITICAL, true);
		public static Error FailedToWaitToServerCallbackWebSocketConnection = new NetworkError("Failed to wait to server callback websocket connection", ErrorType.CRITICAL, true);
		public static Error IPUnreachable = new NetworkError("IPUnreachable", ErrorType.CRITICAL, true);
		public static Error PingTimeOut = new NetworkError("PingTimeOut", ErrorType.CRITICAL, true);
		public static Error NetworkError = new NetworkError("NetworkError", ErrorType.CRITICAL, true);
		public static Error DefDownloadError = new NetworkError("def download error", ErrorType.CRITICAL);
		public static Error DefLoadingError = new ClientError("DefLoadingError", ErrorType.CRITICAL);
		public static Error AssetLoadingError = new ClientError("AssetLoadingError", ErrorType.CRITICAL);

		public static Error CreateUnknown(string message)
		{
			// Messages that match network failures become NON_CRITICAL, so hasCriticalError
			// separates them from unknown client errors.
			if (IsCommonNetworkError(message))
			{
				return new NetworkError(message, ErrorType.NON_CRITICAL, true);
			}

			return new ClientError(message, ErrorType.UNKNOWN, true);
		}

		private static bool IsCommonNetworkError(string message)
		{
			if (message == null)
			{
				return false;
			}
			// Any message containing the substring "host" matches, which already covers the
			// host-resolution phrases around it.
			return message.Contains("Could not resolve host") || 
				message.Contains("Resolving host timed out") ||
				message.Contains("Unable to resolve host") || 
				message.Contains("host") ||
				message.Contains("java.io.FileNotFoundException") ||
				message.Contains("java.io.EOFException");
		}

		public override string ToString ()
		{
		    return string.Format ("{0}, {1}, {2}", message, extMessage, exception);
		}
	}

	public class NetworkError : Error
	{
		public NetworkError(string extMessage, ErrorType errorType, bool isWWWError = false, System.Exception exception = null) : base(string.Empty, extMessage, errorType, isWWWError, exception)
		{
		}

		public override string message
		{
			get
			{
				return GameString.GetString(Message.Common_msg.NETWORK_ERROR_CONNECTION);
			}
		}

		public override string code
		{
			get
			{
				return string.Empty;
			}
		}
	}

	public class ClientError : Error
	{
		ClientErrorCode m_code;

		public ClientError(string extMessage, ErrorType errorType, bool isWWWError = false, System.Exception exception = null, ClientErrorCode code = ClientErrorCode.NONE) : base(string.Empty, extMessage, errorType, isWWWError, exception)
		{
			this.m_code = code;
		}

		public override string code
		{
			get
			{
				// NONE, which is 0, gives an empty string; any other code is shown as its integer
				// value in brackets.
				return ((int)m_code) != 0 ? "[" + ((int)m_code) + "]" : string.Empty;
			}
		}

		public override string message
		{
			get
			{
				return GameString.GetString(Message.Common_msg.CLIENT_ERROR);
			}
		}
	}
}
