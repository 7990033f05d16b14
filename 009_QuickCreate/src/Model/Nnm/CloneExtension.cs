/*
 * Deep-copies an object by writing it with DataContractSerializer to a memory stream and reading
 * it back, so the copy shares no references with the source.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace QuickCreate.Model.Nnm
{
    public static class CloneExtension
    {
        public static T DeepClone<T>(this T source) where T : ICloneable<T>
        {
            // The serializable check comes before the null check, so a non-serializable type
            // throws ArgumentException even for a null source.
            if (!typeof(T).IsSerializable)
                throw new ArgumentException("The type must be serializable. Please attribute class");

            if (ReferenceEquals(source, null))
                return default(T);

            var serializer = new DataContractSerializer(typeof(T));
            var stream = new MemoryStream();

            using (stream)
            {
                serializer.WriteObject(stream, source);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
