#region using

using System;

#endregion using

namespace QuareTix.GeODin.StructureClasses
{
	/// <summary>
	/// Ausnahme, falls eine Spalte in einer Tabelle bereits existiert.
	/// </summary>
	[Serializable()]
	public class ColumnAlreadyExistsException : Exception
	{
		public ColumnAlreadyExistsException() : base()
		{
		}

		public ColumnAlreadyExistsException(string message) : base(message)
		{
		}

		public ColumnAlreadyExistsException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
