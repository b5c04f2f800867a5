// Stand-in for the array types of MWArray.dll, which cannot be had on these machines: only the
// members that the WebFigures code calls, holding their data in plain .NET values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MathWorks.MIDELOR.NET.Arrays
{
    /// <summary>
    /// Base of every array. A disposed array refuses to be read.
    /// </summary>
    [Serializable]
    public abstract class MWArray
    {
        private bool disposed;

        public static implicit operator MWArray(string value)
        {
            return new MWCharArray(value);
        }

        public static implicit operator MWArray(int value)
        {
            return new MWNumericArray(new int[] { value });
        }

        public static void DisposeArray(MWArray array)
        {
            if (array != null)
            {
                array.Dispose();
            }
        }

        public static void DisposeArray(MWArray[] arrays)
        {
            foreach (MWArray array in arrays)
            {
                DisposeArray(array);
            }
        }

        public virtual void Dispose()
        {
            disposed = true;
        }

        /// <summary>
        /// A copy that outlives the disposal of this array.
        /// </summary>
        public abstract MWArray Clone();

        protected void CheckNotDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }
    }

    [Serializable]
    public class MWCharArray : MWArray
    {
        private readonly string text;

        public MWCharArray(string text)
        {
            this.text = text;
        }

        public override MWArray Clone()
        {
            return new MWCharArray(ToString());
        }

        public override string ToString()
        {
            CheckNotDisposed();
            return text;
        }
    }

    /// <summary>
    /// A .NET array of numbers of any rank; a one-element array is a scalar.
    /// </summary>
    [Serializable]
    public class MWNumericArray : MWArray
    {
        private readonly Array data;

        public MWNumericArray(Array data)
        {
            this.data = (Array) data.Clone();
        }

        public override MWArray Clone()
        {
            return new MWNumericArray(ToArray());
        }

        /// <summary>
        /// A copy of the numbers, with the element type and dimensions they were given in.
        /// </summary>
        public Array ToArray()
        {
            CheckNotDisposed();
            return (Array) data.Clone();
        }

        public double ToScalarDouble()
        {
            CheckNotDisposed();
            return Convert.ToDouble(data.Cast<object>().Single());
        }

        public int ToScalarInteger()
        {
            return Convert.ToInt32(ToScalarDouble());
        }

        public double[] ToVector()
        {
            CheckNotDisposed();
            return data.Cast<object>().Select(value => Convert.ToDouble(value)).ToArray();
        }

        public override string ToString()
        {
            CheckNotDisposed();
            if (data.Length == 1)
            {
                return Convert.ToString(data.Cast<object>().Single(), CultureInfo.InvariantCulture);
            }
            IEnumerable<int> dimensions = Enumerable.Range(0, data.Rank).Select(data.GetLength);
            return "[" + string.Join("x", dimensions) + " " + data.GetType().GetElementType().Name + "]";
        }
    }

    /// <summary>
    /// A 1 x 1 struct. Reading a field it lacks gives null; disposing it disposes its fields.
    /// </summary>
    [Serializable]
    public class MWStructArray : MWArray
    {
        private readonly Dictionary<string, MWArray> fields = new Dictionary<string, MWArray>();

        public MWArray this[string fieldName]
        {
            get
            {
                CheckNotDisposed();
                MWArray value;
                fields.TryGetValue(fieldName, out value);
                return value;
            }
            set
            {
                CheckNotDisposed();
                fields[fieldName] = value;
            }
        }

        public override MWArray Clone()
        {
            CheckNotDisposed();
            MWStructArray copy = new MWStructArray();
            foreach (KeyValuePair<string, MWArray> field in fields)
            {
                copy[field.Key] = field.Value == null ? null : field.Value.Clone();
            }
            return copy;
        }

        public override void Dispose()
        {
            base.Dispose();
            foreach (MWArray field in fields.Values)
            {
                DisposeArray(field);
            }
        }
    }
}
