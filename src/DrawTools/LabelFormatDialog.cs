/*
 * A dialog built in code over its own labelArray. fillTree groups the formats by category or by
 * type and tags each leaf with its index in formats. Picking a leaf calls showFormat, which fills
 * the fields, sets index and enables Save and Delete only for custom formats. Add and Save read
 * the fields into a new labelData and pass it to storeFormat, which marks it custom, stores it,
 * shows it and rebuilds the tree. label then returns the entry at index, or the format the dialog
 * was opened with.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using iBarcoder;

namespace DrawTools
{
	/// <summary>
	/// Lists the sheet formats of one labelArray by category or by type, shows the fields of the
	/// selected one, and adds, saves and deletes custom formats. label is the chosen format.
	/// </summary>
	public class LabelFormatDialog : Form
	{
		labelArray formats = new labelArray();
		labelData current;
		int index;	// the shown format, an index into formats; -1 for none

		TreeView tree = new TreeView();
		RadioButton byCategory = new RadioButton();
		RadioButton byType = new RadioButton();
		TextBox codeBox = new TextBox();
		TextBox descriptionBox = new TextBox();
		TextBox typeBox = new TextBox();
		/// <summary>
		/// Built by addNumber in constructor order, which also fixes their rows.
		/// </summary>
		NumericUpDown heightBox, widthBox, radiusBox, acrossBox, downBox, topBox, leftBox, hPitchBox, vPitchBox;
		Label message = new Label();
		Button addButton = new Button();
		Button saveButton = new Button();
		Button deleteButton = new Button();
		/// <summary>
		/// Top of the next row on the right side; addRow adds 26 each time.
		/// </summary>
		int rowY = 8;

		public LabelFormatDialog(labelData current)
		{
			this.current = current;
			Text = "Label Format";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(680, 420);

			byCategory.Text = "By category";
			byCategory.SetBounds(8, 8, 110, 20);
			byCategory.Checked = true;
			byType.Text = "By type";
			byType.SetBounds(122, 8, 100, 20);
			// Only byType is hooked: the two buttons share a container, so either click changes
			// byType.Checked and rebuilds the tree once.
			byType.CheckedChanged += delegate { fillTree(); };
			tree.SetBounds(8, 34, 330, 378);
			tree.HideSelection = false;
			tree.AfterSelect += delegate(object sender, TreeViewEventArgs e)
			{
				// Category nodes carry no Tag, so selecting one changes nothing.
				if (e.Node.Tag != null)
					showFormat((int)e.Node.Tag);
			};
			Controls.AddRange(new Control[] { byCategory, byType, tree });

			addRow("Code", codeBox);
			addRow("Description", descriptionBox);
			addRow("Type", typeBox);
			heightBox = addNumber("Height", 5);
			widthBox = addNumber("Width", 5);
			radiusBox = addNumber("Corner radius", 5);
			acrossBox = addNumber("Across", 0);
			downBox = addNumber("Down", 0);
			topBox = addNumber("Top margin", 5);
			leftBox = addNumber("Left margin", 5);
			hPitchBox = addNumber("Horizontal pitch", 5);
			vPitchBox = addNumber("Vertical pitch", 5);

			message.ForeColor = Color.Red;
			// Placed after the 12 rows: 8 + 12 × 26 = 320, so its 32 pixels end at 352, where the
			// buttons start.
			message.SetBounds(346, rowY, 322, 32);
			Button okButton = new Button();
			Button cancelButton = new Button();
			addButton.Text = "Add";
			saveButton.Text = "Save";
			deleteButton.Text = "Delete";
			okButton.Text = "OK";
			cancelButton.Text = "Cancel";
			okButton.DialogResult = DialogResult.OK;
			cancelButton.DialogResult = DialogResult.Cancel;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			addButton.SetBounds(346, 352, 75, 24);
			saveButton.SetBounds(427, 352, 75, 24);
			deleteButton.SetBounds(508, 352, 75, 24);
			okButton.SetBounds(508, 388, 75, 24);
			cancelButton.SetBounds(589, 388, 75, 24);
			addButton.Click += delegate { storeFormat(-1, readFields()); };
			// Save is enabled only while a custom format is shown, so index then points at a
			// custom entry.
			saveButton.Click += delegate { storeFormat(index, readFields()); };
			deleteButton.Click += delegate
			{
				formats.deleteFormat(index);
				// With index -1, label falls back to the format the dialog was opened with, and
				// the fields keep the deleted format's values.
				index = -1;
				saveButton.Enabled = deleteButton.Enabled = false;
				fillTree();
			};
			Controls.AddRange(new Control[] { message, addButton, saveButton, deleteButton, okButton, cancelButton });

			// current is a copy of a listed format, so value equality finds it
			index = formats.IndexOf(current);
			if (index >= 0)
				showFormat(index);
			else
				saveButton.Enabled = deleteButton.Enabled = false;
			fillTree();
		}

		/// <summary>
		/// The selected format, or the one the dialog was opened with while none is selected.
		/// </summary>
		public labelData label
		{
			get
			{
				return index >= 0 ? (labelData)formats[index] : current;
			}
		}

		void addRow(string caption, Control c)
		{
			Label l = new Label();
			l.Text = caption;
			l.SetBounds(346, rowY + 3, 110, 20);
			c.SetBounds(460, rowY, 204, 20);
			Controls.Add(l);
			Controls.Add(c);
			rowY += 26;
		}

		NumericUpDown addNumber(string caption, int decimals)
		{
			NumericUpDown n = new NumericUpDown();
			n.DecimalPlaces = decimals;
			n.Increment = decimals > 0 ? 0.01m : 1;
			// Minimum stays 0, and setting Value outside 0 to 1000 makes NumericUpDown throw, so
			// showFormat needs every shown number in that range.
			n.Maximum = 1000;
			addRow(caption, n);
			return n;
		}

		void fillTree()
		{
			tree.BeginUpdate();
			tree.Nodes.Clear();
			ArrayList categories = formats.makeCategories(byType.Checked ? labelArray.eviewBy.Type : labelArray.eviewBy.Category);
			categories.Sort();
			foreach (tCategory cat in categories)
			{
				TreeNode catNode = tree.Nodes.Add(cat.name);
				foreach (labelData ld in cat.labels)
				{
					TreeNode node = catNode.Nodes.Add(ld.code + "  " + ld.description);
					node.Tag = formats.IndexOf(ld);
					// Reselects the shown format after each rebuild, so the highlight follows
					// index.
					if ((int)node.Tag == index)
						tree.SelectedNode = node;
				}
			}
			tree.EndUpdate();
		}

		internal void showFormat(int i)
		{
			index = i;
			labelData ld = (labelData)formats[i];
			codeBox.Text = ld.code;
			descriptionBox.Text = ld.description;
			typeBox.Text = ld.type;
			heightBox.Value = (decimal)ld.height;
			widthBox.Value = (decimal)ld.width;
			radiusBox.Value = (decimal)ld.radius;
			acrossBox.Value = ld.across;
			downBox.Value = ld.down;
			topBox.Value = (decimal)ld.margin.y;
			leftBox.Value = (decimal)ld.margin.x;
			hPitchBox.Value = (decimal)ld.pitch.x;
			vPitchBox.Value = (decimal)ld.pitch.y;
			// built-in formats can be chosen but not changed
			saveButton.Enabled = deleteButton.Enabled = (ld.category == "Custom Formats");
			message.Text = "";
		}

		labelData readFields()
		{
			labelData ld = new labelData();
			// Init runs first, so fields this dialog does not show keep its values.
			ld.Init();
			ld.code = codeBox.Text;
			ld.description = descriptionBox.Text;
			ld.type = typeBox.Text;
			ld.height = (float)heightBox.Value;
			ld.width = (float)widthBox.Value;
			ld.radius = (float)radiusBox.Value;
			// The casts drop fractions, which these boxes cannot hold with 0 decimal places.
			ld.across = (int)acrossBox.Value;
			ld.down = (int)downBox.Value;
			ld.margin.y = (double)topBox.Value;
			ld.margin.x = (double)leftBox.Value;
			ld.pitch.x = (double)hPitchBox.Value;
			ld.pitch.y = (double)vPitchBox.Value;
			return ld;
		}

		/// <summary>
		/// Stores ld as a custom format, new (i &lt; 0) or over format i, and shows it.
		/// A format without width and height is refused with a message and nothing is stored.
		/// </summary>
		internal bool storeFormat(int i, labelData ld)
		{
			if (ld.isEmptyDim())
			{
				message.Text = "Width and height are both 0: give the label a size.";
				return false;
			}
			ld.category = "Custom Formats";
			if (i < 0)
			{
				formats.addFormat(ld);
				// The new format is taken to be the last entry.
				i = formats.Count - 1;
			}
			else
				formats.editFormat(i, ld);
			// showFormat runs before fillTree, so index is already set when fillTree selects the
			// node.
			showFormat(i);
			fillTree();
			return true;
		}
	}
}
