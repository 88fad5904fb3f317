using System;

namespace LumenWorks.Framework.IO.Csv
{
	/// <summary>
	/// Provides data for the <see cref="CachedCsvReader.ParseError"/> event.
	/// </summary>
	public class ParseErrorEventArgs : EventArgs
	{
		#region Fields

		/// <summary>
		/// Represents the <see cref="MalformedCsvException"/> that occurred.
		/// </summary>
		private MalformedCsvException _error;

		/// <summary>
		/// Represents the action to perform.
		/// </summary>
		private ParseErrorAction _action;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ParseErrorEventArgs"/> class.
		/// </summary>
		/// <param name="error">The <see cref="MalformedCsvException"/> that occurred.</param>
		/// <param name="defaultAction">The default action to perform.</param>
		public ParseErrorEventArgs(MalformedCsvException error, ParseErrorAction defaultAction)
		{
			// The exception is kept as given, so Error may be null if the caller passes null.
			_error = error;
			// The handler may overwrite this; the reader acts on whatever Action holds after the
			// event returns.
			_action = defaultAction;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the <see cref="MalformedCsvException"/> that occurred.
		/// </summary>
		public MalformedCsvException Error
		{
			get { return _error; }
		}

		/// <summary>
		/// Gets or sets action to perform.
		/// </summary>
		/// <remarks>
		/// Encapsulates the logic to apply when an error occurs while parsing data.
		/// </remarks>
		public ParseErrorAction Action
		{
			get { return _action; }
			// Set this inside the handler to choose how parsing continues after the error.
			set { _action = value; }
		}

		#endregion
	}
}
