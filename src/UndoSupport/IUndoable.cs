/*
 * An undoable step: a text for it, plus Undo and Redo.
 */
namespace UndoSupport
{
	public interface IUndoable
	{
		string GetText();
		void Undo();
		void Redo();
	}
}
