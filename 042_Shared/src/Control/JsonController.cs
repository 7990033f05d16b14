/*
 * Converts objects to and from JSON text with DataContractJsonSerializer, going through an
 * in-memory stream in both directions.
 */
using System.IO;
using System.Runtime.Serialization.Json;

namespace Shared.Control
{
    public static class JsonController
    {
        public static T DeserializeObject<T>(string json)
        {
            // StreamWriter writes UTF-8, which the serializer reads. Resetting the position makes
            // the serializer read from the start of the written text.
            using (var memoryStream = new MemoryStream())
            {
                using (var streamWriter = new StreamWriter(memoryStream))
                {
                    streamWriter.Write(json);
                    streamWriter.Flush();
                    memoryStream.Position = 0;
                    return (T)(new DataContractJsonSerializer(typeof(T)).ReadObject(memoryStream));
                }
            }
        }

        public static string CreateJsonFromObject(object jsonObject)
        {
            using (var memoryStream = new MemoryStream())
            {
                // Serializes by the object's runtime type, so a null argument throws a
                // NullReferenceException.
                var jsonSerializer = new DataContractJsonSerializer(jsonObject.GetType());
                jsonSerializer.WriteObject(memoryStream, jsonObject);
                memoryStream.Position = 0;
                using (var reader = new StreamReader(memoryStream))
                {
                    return reader.ReadToEnd();
                }
            }
        }     
    }
}
