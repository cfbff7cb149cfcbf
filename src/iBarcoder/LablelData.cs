/*
 * Holds label sheet formats and groups of them. labelData carries one format's text fields, label
 * height, width and corner radius, the counts across and down, and margin and pitch points.
 * tCategory is a named list of formats that sorts by name.
 */
using System;
using System.Collections;

namespace iBarcoder
{
  public struct labelData
    {
        public string code;
        public string category;
        public string description;
        public string type;
        public float height, width, radius;
        public Int32 across, down;
        public MacPoint margin, pitch;
        /// <summary>
        /// A struct made with new labelData() has null strings. Init sets them to "" and all
        /// numbers to zero, which is the state isEmpty tests for.
        /// </summary>
        public void Init()
        {
            code = "";
            category = "";
            description = "";
            type = "";
            height = 0;
            width = 0;
            radius = 0;
            across = 0;
            down = 0;
            margin.x = margin.y = pitch.x = pitch.y = 0;
        }

        public bool isEmpty()
        {
            bool r = 
                (code == "" && category == ""
                && description =="" && type == ""
                && height == 0 && width == 0 && radius ==0
                && across == 0 && down == 0
                && margin.x == 0 && margin.y == 0 && pitch.x == 0 && pitch.y == 0
                );
            return r;
        }

        /// <summary>
        /// Tests only height and width, so a format with text but no size still counts as empty
        /// here.
        /// </summary>
        public bool isEmptyDim()
        {
            bool r =
                (height == 0
                && width == 0
                );
            return r;
        }
    }
  public struct tCategory : IComparable
  {
      public string name;
      public ArrayList labels;

      /// <summary>
      /// labels must already be assigned; true when the list holds no formats.
      /// </summary>
      public bool Empty
      {
          get
          {
              if (labels.Count > 0) return false; return true;
          }
      }

      /// <summary>
      /// Orders by name with string.CompareTo; any argument that is not a tCategory throws
      /// InvalidCastException.
      /// </summary>
      public int CompareTo(object other)
      {
          if (!( other is tCategory)) throw new InvalidCastException("Not a valid tCategory object.");
          return this.name.CompareTo(((tCategory)other).name);
      }

  }

}
