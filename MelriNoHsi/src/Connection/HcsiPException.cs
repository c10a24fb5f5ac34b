using System;

namespace MelriNo.Hsi.Connection
{
	/// <summary>
	/// Represents Client-Protocol-Exceptions.
	/// </summary>
	public class HcsiPException : ApplicationException
	{
		/// <summary>
		/// Gets an error code.
		/// </summary>
		public HcsiPTransferErrorEnum ErrorCode { get; private set; }

		/// <summary>
		/// Create a new ClientProtocolException with a default ErrorCode.
		/// </summary>
		/// <param name="message">exception message</param>
		public HcsiPException(string message) : this(message, HcsiPTransferErrorEnum.None)
		{ }

		/// <summary>
		/// Create a new ClientProtocolException with a given ErrorCode.
		/// </summary>
		/// <param name="message">exception message</param>
		/// <param name="errorCode">error code</param>
		public HcsiPException(string message, HcsiPTransferErrorEnum errorCode) : base(message)
		{
			this.ErrorCode = errorCode;
		}

		/// <summary>
		/// Create a new ClientProtocolException with a default ErrorCode.
		/// </summary>
		/// <param name="message">message</param>
		/// <param name="innerException">innerException</param>
		public HcsiPException(string message, Exception innerException) : this(message, HcsiPTransferErrorEnum.None, innerException) {}

		/// <summary>
		/// Create a new ClientProtocolException with a given ErrorCode.
		/// </summary>
		/// <param name="message">message</param>
		/// <param name="errorCode">errorCode</param>
		/// <param name="innerException">innerException</param>
		public HcsiPException(string message, HcsiPTransferErrorEnum errorCode, Exception innerException) : base(message, innerException)
		{
			this.ErrorCode = errorCode;
		}
	}
}
