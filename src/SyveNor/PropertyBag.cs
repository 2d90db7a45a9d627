using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

namespace SyveNor
{
    /// <summary>
    /// Raised by a PropertyBag when the grid reads or writes one of its properties.
    /// </summary>
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);

    /// <summary>
    /// The property being read or written and its value. On a read the value starts as the
    /// property's DefaultValue, so a bag without a GetValue handler shows the default values.
    /// </summary>
    public class PropertySpecEventArgs : EventArgs
    {
        public PropertySpecEventArgs(PropertySpec property, object value)
        {
            Property = property;
            Value = value;
        }

        public PropertySpec Property { get; private set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// Describes one property of a PropertyBag: its name, type, category, description, default
    /// value, and the editor and type converter the grid uses for it. The editor and converter
    /// may be given as types or as type names; an empty or unknown name means none.
    /// </summary>
    public class PropertySpec
    {
        public PropertySpec(string name, Type type, string category, string description, object defaultValue,
                            string editor, string typeConverter)
        {
            Name = name;
            Type = type;
            Category = category;
            Description = description;
            DefaultValue = defaultValue;
            EditorTypeName = editor;
            ConverterTypeName = typeConverter;
        }

        public PropertySpec(string name, Type type, string category, string description, object defaultValue,
                            string editor, Type typeConverter)
            : this(name, type, category, description, defaultValue, editor, typeConverter?.AssemblyQualifiedName)
        {
        }

        public PropertySpec(string name, Type type, string category, string description, object defaultValue,
                            Type editor, Type typeConverter)
            : this(name, type, category, description, defaultValue, editor?.AssemblyQualifiedName, typeConverter?.AssemblyQualifiedName)
        {
        }

        public string Name { get; set; }

        public Type Type { get; set; }

        public string Category { get; set; }

        public string Description { get; set; }

        public object DefaultValue { get; set; }

        public string EditorTypeName { get; set; }

        public string ConverterTypeName { get; set; }

        /// <summary> Further attributes of the property, e.g. ReadOnlyAttribute.Yes </summary>
        public Attribute[] Attributes { get; set; }
    }

    /// <summary>
    /// A set of property specifications shown by a PropertyGrid. The bag holds no values: each
    /// read of a property raises GetValue and each edit raises SetValue.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor
    {
        private readonly List<PropertySpec> m_Properties = new List<PropertySpec>();

        public event PropertySpecEventHandler GetValue;

        public event PropertySpecEventHandler SetValue;

        public List<PropertySpec> Properties
        {
            get { return m_Properties; }
        }

        protected virtual void OnGetValue(PropertySpecEventArgs e)
        {
            GetValue?.Invoke(this, e);
        }

        protected virtual void OnSetValue(PropertySpecEventArgs e)
        {
            SetValue?.Invoke(this, e);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> props = new List<PropertyDescriptor>();
            foreach (PropertySpec spec in m_Properties)
            {
                // The same name may stand in several categories (e.g. "Hexadecimal" of 1, 2 and 4
                // bytes); the grid tells rows apart by name, so such rows get the category in it.
                string name = m_Properties.Count(other => other.Name == spec.Name) > 1 ? spec.Category + "." + spec.Name : spec.Name;
                List<Attribute> attrs = new List<Attribute>();
                if (spec.Category != null)
                    attrs.Add(new CategoryAttribute(spec.Category));
                if (spec.Description != null)
                    attrs.Add(new DescriptionAttribute(spec.Description));
                if (Type.GetType(spec.EditorTypeName ?? "", false) != null)
                    attrs.Add(new EditorAttribute(spec.EditorTypeName, typeof(UITypeEditor)));
                if (Type.GetType(spec.ConverterTypeName ?? "", false) != null)
                    attrs.Add(new TypeConverterAttribute(spec.ConverterTypeName));
                if (spec.Attributes != null)
                    attrs.AddRange(spec.Attributes);
                props.Add(new PropertySpecDescriptor(name, spec, this, attrs.ToArray()));
            }
            return new PropertyDescriptorCollection(props.ToArray());
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[0]);
        }

        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return m_Properties.Count > 0 ? GetProperties()[0] : null; }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }

        /// <summary> Hands the grid's reads and writes of one spec to the bag's events. </summary>
        private class PropertySpecDescriptor : PropertyDescriptor
        {
            private readonly PropertySpec m_Spec;
            private readonly PropertyBag m_Bag;

            public PropertySpecDescriptor(string name, PropertySpec spec, PropertyBag bag, Attribute[] attrs)
                : base(name, attrs)
            {
                m_Spec = spec;
                m_Bag = bag;
            }

            public override string DisplayName { get { return m_Spec.Name; } }

            public override Type ComponentType { get { return m_Bag.GetType(); } }

            public override bool IsReadOnly { get { return ReadOnlyAttribute.Yes.Equals(Attributes[typeof(ReadOnlyAttribute)]); } }

            public override Type PropertyType { get { return m_Spec.Type; } }

            public override bool CanResetValue(object component)
            {
                return m_Spec.DefaultValue != null && !m_Spec.DefaultValue.Equals(GetValue(component));
            }

            public override object GetValue(object component)
            {
                PropertySpecEventArgs e = new PropertySpecEventArgs(m_Spec, m_Spec.DefaultValue);
                m_Bag.OnGetValue(e);
                return e.Value;
            }

            public override void ResetValue(object component)
            {
                SetValue(component, m_Spec.DefaultValue);
            }

            public override void SetValue(object component, object value)
            {
                m_Bag.OnSetValue(new PropertySpecEventArgs(m_Spec, value));
                OnValueChanged(component, EventArgs.Empty);
            }

            public override bool ShouldSerializeValue(object component)
            {
                object value = GetValue(component);
                return m_Spec.DefaultValue == null ? value != null : !m_Spec.DefaultValue.Equals(value);
            }
        }
    }
}
