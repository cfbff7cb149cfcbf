using System.Collections.Generic;
using System.Drawing;
using UndoSupport;

namespace DrawTools
{
	/// <summary>
	/// Built from clones taken before a move; each clone is paired with the live object that is
	/// selected at the same position, while the selection still holds it. Undo and redo swap the
	/// live rectangle with the one kept.
	/// </summary>
	public class MoveFramesCommand : UndoCommand
	{
		private List<DrawRectangle> frames = new List<DrawRectangle>();
		private List<Rectangle> rects = new List<Rectangle>();

		public MoveFramesCommand(List<DrawObject> clones)
		{
			for (int i = 0; i < clones.Count; i++)
			{
				DrawRectangle clone = (DrawRectangle)clones[i];
				frames.Add((DrawRectangle)clone.drawarea.GraphicsList.GetSelectedObject(i));
				rects.Add(clone.GetRect);
			}
		}

		public override string GetText()
		{
			return "Move";
		}

		public override void Undo()
		{
			swap();
		}

		public override void Redo()
		{
			swap();
		}

		private void swap()
		{
			for (int i = 0; i < frames.Count; i++)
			{
				Rectangle r = frames[i].GetRect;
				frames[i].GetRect = rects[i];
				rects[i] = r;
			}
		}
	}

	public class ResizeFrameCommand : MoveFramesCommand
	{
		public ResizeFrameCommand(List<DrawObject> clones) : base(clones) { }

		public override string GetText()
		{
			return "Resize";
		}
	}

	/// <summary>
	/// Keeps the deleted objects with their places in the list, so undo puts each back where it
	/// stood.
	/// </summary>
	public class DelSelectedFramesCommand : UndoCommand
	{
		private GraphicsList list;
		private List<DrawObject> frames;
		private List<int> places = new List<int>();

		public DelSelectedFramesCommand(List<DrawObject> selected)
		{
			frames = selected;
			if (frames.Count > 0)
				list = frames[0].drawarea.GraphicsList;
			foreach (DrawObject o in frames)
				places.Add(list.IndexOf(o));
		}

		public override string GetText()
		{
			return "Delete";
		}

		public override void Undo()
		{
			// Ascending places, so every earlier object is back before a later one goes in.
			for (int i = 0; i < frames.Count; i++)
				list.Insert(places[i], frames[i]);
		}

		public override void Redo()
		{
			foreach (DrawObject o in frames)
				list.Remove(o);
		}
	}
}
