namespace UndoSupport
{
	/// <summary>
	/// This class represents an user command, that can be undone by the user.
	/// The application should add undoable commands to Document.UndoManager. 
	/// To create an undoable command the application should derive a new class from this 
	/// class and override GetText(), Undo() and Redo().
	/// </summary>
	public abstract class UndoCommand : IUndoable
	{
		/// <summary>
		/// Base versions do nothing, so an override left out gives an empty label or a no-op undo
		/// or redo.
		/// </summary>
		public virtual string GetText()
		{
			return "";
		}

		public virtual void Undo()
		{
		}

		public virtual void Redo()
		{
		}
	}
}
