using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace LicenseManager
{
	/// <summary>
	/// Exception raised by the license manager.
	/// </summary>
	[Serializable()]
	public class LicenseManagerException : Exception, ISerializable
	{
		/// <summary>
		/// Stays false unless a constructor with a critical argument sets it. Constructors taking
		/// only an inner exception use its message, or the NULL_EXCEPTION resource text when inner
		/// is null.
		/// </summary>
		private bool critical_ = false;
		
		/// <summary>
		/// Default Constructor
		/// </summary>
		public LicenseManagerException() : base()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Message text</param>
		public LicenseManagerException(string message) : base(message)
		{
			
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Message text</param>
		/// <param name="critical">User has to wait until operation terminates</param>
		public LicenseManagerException(string message, bool critical) : base(message)
		{
		    critical_ = critical;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Message text</param>
		/// <param name="inner">Inner Exception</param>
		public LicenseManagerException(string message, Exception inner) : base(message, inner)
		{
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Message text</param>
		/// <param name="inner">Inner Exception</param>
		/// <param name="critical">User has to wait until operation terminates</param>
		public LicenseManagerException(string message, Exception inner, bool critical) : base(message, inner)
		{
		    critical_ = critical;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inner">Inner Exception</param>
		public LicenseManagerException(Exception inner) : base((inner != null) ? inner.Message : Properties.Resources.NULL_EXCEPTION, inner)
		{
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inner">Inner Exception</param>
		/// <param name="critical">User has to wait until operation terminates</param>
		public LicenseManagerException(Exception inner, bool critical) : base((inner != null) ? inner.Message : Properties.Resources.NULL_EXCEPTION, inner)
		{
		    critical_ = critical;
		}

		/// <summary>
		/// Constructor is needed for serialization when an
		/// exception propagates from a remoting server to the client.  
		/// </summary>
		/// <param name="info">Info</param>
		/// <param name="context">Context</param>
		protected LicenseManagerException(SerializationInfo info, 
			StreamingContext context) : base(info, context)
		{
		}
		
		/// <summary>
		/// ISerializable implementation
		/// </summary>
		/// <param name="info">Info</param>
		/// <param name="context">Context</param>
		[SecurityPermissionAttribute(SecurityAction.LinkDemand, 
			Flags=SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info,
			StreamingContext context)
		{
			base.GetObjectData(info, context);

			if (info == null)
				throw new ArgumentNullException("info");
			
			{
			    // Saved under the name "Critical". Any code reading it back must use that exact
			    // name.
			    info.AddValue("Critical", critical_);
			}
		}
		
		/// <summary>
		/// Getter Is Critical
		/// </summary>
		public bool IsCritical
		{
			// Set only by constructors and with no setter, so it is fixed once the exception is
			// created.
			get
			{
				return critical_;
			}
		}
	}
}
