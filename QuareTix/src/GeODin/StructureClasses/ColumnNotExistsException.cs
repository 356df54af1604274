#region using

using System;

#endregion using

namespace QuareTix.GeODin.StructureClasses
{
	/// <summary>
	/// Ausnahme, falls eine Spalte in einer Tabelle nicht existiert.
	/// </summary>
	[Serializable()]
	public class ColumnNotExistsException : Exception
	{
		public ColumnNotExistsException() : base()
		{
		}

		public ColumnNotExistsException(string message) : base(message)
		{
		}

		public ColumnNotExistsException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
