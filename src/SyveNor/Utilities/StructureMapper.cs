using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using LogServices;
using Microsoft.CSharp;

namespace SyveNor.Utilities
{
    /// <summary>
    /// The structure definitions that can be bound onto the bytes of a file, and where they are
    /// bound. A definition is a class or struct of a C# file in the MapDefinitions folder (filled
    /// from MapDefinitionsBackup at start) that has a Reserved_PopulateWithData method.
    /// </summary>
    public class StructureMapper
    {
        public const string PopulateMethodName = "Reserved_PopulateWithData";
        private static StructureMapper m_Instance;

        /// <summary>
        /// The definitions of the MapDefinitions folder, compiled on first use.
        /// </summary>
        public static StructureMapper Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new StructureMapper();
                    m_Instance.LoadDefinitions(Utils.getStoragePath(WorkPath.MapDefinitions));
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Definition file name (without extension) → the structures it defines.
        /// </summary>
        public Dictionary<string, List<MappedStructure>> MappedStructures { get; private set; }

        public StructureMapper()
        {
            MappedStructures = new Dictionary<string, List<MappedStructure>>();
        }

        /// <summary>
        /// Compiles each .cs file of folder on its own; a file that does not compile is logged and
        /// left out.
        /// </summary>
        public void LoadDefinitions(string folder)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(folder, "*.cs"))
            {
                CompilerParameters parameters = new CompilerParameters { GenerateInMemory = true, GenerateExecutable = false };
                parameters.ReferencedAssemblies.Add("System.dll");
                CompilerResults results;
                using (CSharpCodeProvider provider = new CSharpCodeProvider())
                {
                    results = provider.CompileAssemblyFromFile(parameters, file);
                }
                if (results.Errors.HasErrors)
                {
                    Log.LogThis("Cannot compile structure definitions " + file + ": " + results.Errors[0].ToString(), eloglevel.error);
                    continue;
                }
                List<MappedStructure> structures = new List<MappedStructure>();
                foreach (Type type in results.CompiledAssembly.GetTypes())
                {
                    if (PropertyInfoWithValues.IsStructure(type))
                    {
                        structures.Add(new MappedStructure(type));
                    }
                }
                MappedStructures[Path.GetFileNameWithoutExtension(file)] = structures;
            }
        }
    }

    /// <summary>
    /// One structure definition and the places it is bound to.
    /// </summary>
    public class MappedStructure
    {
        public MappedStructure(Type type)
        {
            Type = type;
            Name = type.Name;
            Description = PropertyInfoWithValues.DescriptionOf(type);
            BoundLocations = new List<BoundLocation>();
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
        public Type Type { get; private set; }
        public List<BoundLocation> BoundLocations { get; private set; }

        /// <summary>
        /// Reads the structure at address of stream and keeps the location; throws, binding
        /// nothing, when the structure does not fit in the stream.
        /// </summary>
        public BoundLocation Bind(long address, VeryGenericStream stream)
        {
            BoundLocation location = new BoundLocation(Type, address, stream);
            BoundLocations.Add(location);
            return location;
        }
    }

    /// <summary>
    /// A structure bound at an address of a stream, with its fields as read there.
    /// </summary>
    public class BoundLocation
    {
        public BoundLocation(Type type, long address, VeryGenericStream stream)
        {
            BoundAddress = address;
            Stream = stream;
            Properties = PropertyInfoWithValues.Read(type, 0, (offset, length) =>
            {
                if (address + offset < 0 || length < 0 || address + offset + length > stream.Length)
                {
                    throw new EndOfStreamException(string.Format("{0} bytes at {1:X}h reach past the end of the file ({2:X}h bytes).", length, address + offset, stream.Length));
                }
                byte[] buffer = new byte[length];
                stream.Read(ref buffer, address + offset);
                return buffer;
            });
        }

        public long BoundAddress { get; private set; }
        public VeryGenericStream Stream { get; private set; }
        public List<PropertyInfoWithValues> Properties { get; private set; }
    }

    /// <summary>
    /// A field or property of a bound structure: where it lies (Offset from the bound address,
    /// Size in bytes; 0 for a nested structure, whose fields are its Children) and its value, boxed
    /// as exactly Type.
    /// </summary>
    public class PropertyInfoWithValues
    {
        public string Name { get; set; }
        public long Size { get; set; }
        public long Offset { get; set; }
        public Type Type { get; set; }
        public object Value { get; set; }
        public string Description { get; set; }
        public List<PropertyInfoWithValues> Children { get; set; }

        public bool HasChildren
        {
            get { return Children != null && Children.Count > 0; }
        }

        public static bool IsStructure(Type type)
        {
            return type.GetMethod(StructureMapper.PopulateMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(Func<long, long, byte[]>) }, null) != null;
        }

        public static string DescriptionOf(MemberInfo member)
        {
            DescriptionAttribute description = (DescriptionAttribute)Attribute.GetCustomAttribute(member, typeof(DescriptionAttribute));
            return description != null ? description.Description : "";
        }

        /// <summary>
        /// Creates the structure, lets its Reserved_PopulateWithData read its bytes through read
        /// (offsets from the structure's start) and lists its public fields, laid out one after the
        /// other from offset on, then its public properties, which stand for all the bytes the
        /// structure read. A field whose type is a structure is filled the same way at its offset.
        /// </summary>
        public static List<PropertyInfoWithValues> Read(Type type, long offset, Func<long, long, byte[]> read)
        {
            object instance;
            long size;
            return Read(type, offset, read, out instance, out size);
        }

        private static List<PropertyInfoWithValues> Read(Type type, long offset, Func<long, long, byte[]> read, out object instance, out long size)
        {
            instance = Activator.CreateInstance(type, true);
            long used = 0;
            Func<long, long, byte[]> callback = (o, l) =>
            {
                used = Math.Max(used, o + l);
                return read(offset + o, l);
            };
            try
            {
                type.GetMethod(StructureMapper.PopulateMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(Func<long, long, byte[]>) }, null).Invoke(instance, new object[] { callback });
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }

            List<PropertyInfoWithValues> list = new List<PropertyInfoWithValues>();
            long fieldOffset = offset;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                PropertyInfoWithValues info = new PropertyInfoWithValues { Name = field.Name, Type = field.FieldType, Offset = fieldOffset, Description = DescriptionOf(field) };
                if (IsStructure(field.FieldType))
                {
                    object child;
                    long childSize;
                    info.Children = Read(field.FieldType, fieldOffset, read, out child, out childSize);
                    field.SetValue(instance, child);
                    info.Value = child;
                    fieldOffset += childSize;
                }
                else
                {
                    info.Value = field.GetValue(instance);
                    info.Size = SizeOf(field.FieldType, info.Value);
                    fieldOffset += info.Size;
                }
                list.Add(info);
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    list.Add(new PropertyInfoWithValues { Name = property.Name, Type = property.PropertyType, Offset = offset, Size = used, Value = property.GetValue(instance, null), Description = DescriptionOf(property) });
                }
            }
            size = Math.Max(used, fieldOffset - offset);
            return list;
        }

        private static long SizeOf(Type type, object value)
        {
            if (value is Array)
            {
                return ((Array)value).Length * SizeOf(type.GetElementType(), null);
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                case TypeCode.Byte:
                case TypeCode.SByte:
                    return 1;
                case TypeCode.Char:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                    return 2;
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Single:
                    return 4;
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Double:
                    return 8;
                case TypeCode.Decimal:
                    return 16;
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// A request to show Address of the file StreamName; -1 and no name ask only for a redraw.
    /// </summary>
    public class GoToEventArgs : EventArgs
    {
        public GoToEventArgs(long Address, string StreamName)
        {
            this.Address = Address;
            this.StreamName = StreamName;
        }

        public long Address { get; private set; }
        public string StreamName { get; private set; }
    }
}
