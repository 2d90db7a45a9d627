using System;

namespace SyveNor
{
    /// <summary>
    /// Event data that carries one value and the name of what it is, e.g. (address, "Address").
    /// </summary>
    public class GenericEventArg<T> : EventArgs
    {
        public GenericEventArg(T value, string name)
        {
            Value = value;
            Name = name;
        }

        public T Value { get; private set; }

        public string Name { get; private set; }
    }
}
