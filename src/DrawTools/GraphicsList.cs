/*
 * Holds the canvas objects in stacking order. Add puts a new object at index 0, and Draw paints
 * from the last index to the first, so index 0 ends up on top. The selection queries filter by
 * Selected afresh on each call. Serialization writes a count plus each object's full type name and
 * fields under its index, and the protected constructor rebuilds the list in the same order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace DrawTools
{
	/// <summary>
	/// The canvas's objects. Index 0 is on top: drawn last and hit first.
	/// </summary>
	[Serializable]
	public class GraphicsList : ISerializable
	{
		private List<DrawObject> graphicsList = new List<DrawObject>();

		public GraphicsList()
		{
		}

		// The count, then each object's type and its data under its order number.
		protected GraphicsList(SerializationInfo info, StreamingContext context)
		{
			int count = info.GetInt32("Count");
			for (int i = 0; i < count; i++)
			{
				// CreateInstance searches only this assembly and needs a public parameterless
				// constructor; for a name it cannot find it returns null, and the next line
				// throws.
				DrawObject o = (DrawObject)GetType().Assembly.CreateInstance(info.GetString("Type" + i));
				o.LoadFromStream(info, i);
				graphicsList.Add(o);
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Count", graphicsList.Count);
			for (int i = 0; i < graphicsList.Count; i++)
			{
				info.AddValue("Type" + i, graphicsList[i].GetType().FullName);
				graphicsList[i].SaveToStream(info, i);
			}
		}

		public int Count { get { return graphicsList.Count; } }

		public DrawObject this[int index] { get { return graphicsList[index]; } }

		public void Add(DrawObject obj)
		{
			// Adding a, then b, then c gives [c, b, a].
			graphicsList.Insert(0, obj);
		}

		public void Insert(int index, DrawObject obj)
		{
			graphicsList.Insert(index, obj);
		}

		public int IndexOf(DrawObject obj)
		{
			return graphicsList.IndexOf(obj);
		}

		public void Remove(DrawObject obj)
		{
			graphicsList.Remove(obj);
		}

		public void Draw(Graphics g)
		{
			for (int i = graphicsList.Count - 1; i >= 0; i--)
				graphicsList[i].Draw(g);
		}

		public int SelectionCount
		{
			// Builds the whole selected list each time it is read.
			get { return GetSelectedObjects().Count; }
		}

		// the index-th selected object, in list order
		public DrawObject GetSelectedObject(int index)
		{
			return GetSelectedObjects()[index];
		}

		public List<DrawObject> GetSelectedObjects()
		{
			return graphicsList.FindAll(delegate(DrawObject o) { return o.Selected; });
		}

		public List<DrawObject> GetSelectedObjectsClone()
		{
			return GetSelectedObjects().ConvertAll<DrawObject>(delegate(DrawObject o) { return (DrawObject)o.Clone(); });
		}

		public void SelectInRectangle(Rectangle rectangle)
		{
			// Only adds to the selection; objects outside the rectangle keep their state.
			foreach (DrawObject o in graphicsList)
				if (o.IntersectsWith(rectangle))
					o.Selected = true;
		}

		public void UnselectAll()
		{
			foreach (DrawObject o in graphicsList)
				o.Selected = false;
		}

		public void DeleteSelection()
		{
			graphicsList.RemoveAll(delegate(DrawObject o) { return o.Selected; });
		}
	}
}
