/*
 * Keeps the commands on two stacks: Undo moves the top command from the undo stack to the redo
 * stack, and Redo moves it back. Adding a command empties the redo stack. After each change the
 * owner form's menu items are enabled and named from the top commands' text.
 */
using System.Collections.Generic;
using DrawTools;

namespace UndoSupport
{
	/// <summary>
	/// Undo and redo stacks. A new command clears the redo stack. The owner's Undo and Redo menu
	/// items follow the stacks.
	/// </summary>
	public class UndoManager
	{
		private Stack<IUndoable> undoStack = new Stack<IUndoable>();
		private Stack<IUndoable> redoStack = new Stack<IUndoable>();
		private MainForm owner;

		public void AddUndoCommand(IUndoable command, MainForm inOwner)
		{
			// The owner comes from the latest added command; before the first one, updateMenu does
			// nothing.
			owner = inOwner;
			undoStack.Push(command);
			redoStack.Clear();
			updateMenu();
		}

		public void Undo()
		{
			if (undoStack.Count == 0)
				return;
			IUndoable command = undoStack.Pop();
			command.Undo();
			redoStack.Push(command);
			updateMenu();
		}

		public void Redo()
		{
			if (redoStack.Count == 0)
				return;
			IUndoable command = redoStack.Pop();
			command.Redo();
			undoStack.Push(command);
			updateMenu();
		}

		private void updateMenu()
		{
			if (owner == null)
				return;
			owner.undoMenuItem.Enabled = undoStack.Count > 0;
			owner.undoMenuItem.Text = "&Undo " + (undoStack.Count > 0 ? undoStack.Peek().GetText() : "");
			owner.redoMenuItem.Enabled = redoStack.Count > 0;
			owner.redoMenuItem.Text = "&Redo " + (redoStack.Count > 0 ? redoStack.Peek().GetText() : "");
		}
	}
}
