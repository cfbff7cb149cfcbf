// Stand-in for the third-party Flobbster.Windows.Forms property-bag library, which no package
// registry serves. Written from the program's calls only: a bag of property specs that a
// PropertyGrid lists through ICustomTypeDescriptor, reading and writing values through events.
using System;
using System.Collections;
using System.ComponentModel;

namespace Flobbster.Windows.Forms
{
	public class PropertySpec
	{
		public string Name, Category, Description;
		public Type Type, EditorType, ConverterType;
		public object DefaultValue;

		public PropertySpec(string name, Type type, string category, string description, object defaultValue)
		{
			Name = name;
			Type = type;
			Category = category;
			Description = description;
			DefaultValue = defaultValue;
		}

		public PropertySpec(string name, Type type, string category, string description, object defaultValue, Type editor, Type typeConverter)
			: this(name, type, category, description, defaultValue)
		{
			EditorType = editor;
			ConverterType = typeConverter;
		}
	}

	public class PropertySpecEventArgs : EventArgs
	{
		public PropertySpec Property;
		public object Value;

		public PropertySpecEventArgs(PropertySpec property, object value)
		{
			Property = property;
			Value = value;
		}
	}

	public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);

	public class PropertySpecCollection : CollectionBase
	{
		public void Add(PropertySpec spec)
		{
			List.Add(spec);
		}

		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		public void Remove(string name)
		{
			int i = IndexOf(name);
			if (i >= 0)
				RemoveAt(i);
		}

		int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
				if (((PropertySpec)List[i]).Name == name)
					return i;
			return -1;
		}
	}

	public class PropertyBag : ICustomTypeDescriptor
	{
		PropertySpecCollection properties = new PropertySpecCollection();

		public PropertySpecCollection Properties { get { return properties; } }

		public event PropertySpecEventHandler GetValue;
		public event PropertySpecEventHandler SetValue;

		internal object OnGetValue(PropertySpec spec)
		{
			PropertySpecEventArgs e = new PropertySpecEventArgs(spec, spec.DefaultValue);
			if (GetValue != null)
				GetValue(this, e);
			return e.Value;
		}

		internal void OnSetValue(PropertySpec spec, object value)
		{
			if (SetValue != null)
				SetValue(this, new PropertySpecEventArgs(spec, value));
		}

		// One descriptor per spec; the grid reads and writes through the bag's events.
		class SpecDescriptor : PropertyDescriptor
		{
			PropertyBag bag;
			PropertySpec spec;

			public SpecDescriptor(PropertyBag bag, PropertySpec spec, Attribute[] attrs)
				: base(spec.Name, attrs)
			{
				this.bag = bag;
				this.spec = spec;
			}

			public override Type ComponentType { get { return bag.GetType(); } }
			public override bool IsReadOnly { get { return false; } }
			public override Type PropertyType { get { return spec.Type; } }
			/// <summary>
			/// Reset is never offered in this stub; in the library, a spec whose DefaultValue is
			/// set and differs from the current value can be reset to it.
			/// </summary>
			public override bool CanResetValue(object component) { return false; }
			public override void ResetValue(object component) { }
			/// <summary>
			/// Always false here, so the grid never shows a value in bold; the library returns true
			/// when the value differs from the spec's DefaultValue.
			/// </summary>
			public override bool ShouldSerializeValue(object component) { return false; }
			public override object GetValue(object component) { return bag.OnGetValue(spec); }

			public override void SetValue(object component, object value)
			{
				bag.OnSetValue(spec, value);
				OnValueChanged(component, EventArgs.Empty);
			}
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			ArrayList props = new ArrayList();
			foreach (PropertySpec spec in properties)
			{
				ArrayList attrs = new ArrayList();
				attrs.Add(new CategoryAttribute(spec.Category));
				attrs.Add(new DescriptionAttribute(spec.Description));
				if (spec.EditorType != null)
					attrs.Add(new EditorAttribute(spec.EditorType, typeof(System.Drawing.Design.UITypeEditor)));
				if (spec.ConverterType != null)
					attrs.Add(new TypeConverterAttribute(spec.ConverterType));
				props.Add(new SpecDescriptor(this, spec, (Attribute[])attrs.ToArray(typeof(Attribute))));
			}
			return new PropertyDescriptorCollection((PropertyDescriptor[])props.ToArray(typeof(PropertyDescriptor)));
		}

		public PropertyDescriptorCollection GetProperties() { return GetProperties(new Attribute[0]); }
		public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
		public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
		public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
		public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
		public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
		public PropertyDescriptor GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }
		public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
		public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
		public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
		public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
	}
}
