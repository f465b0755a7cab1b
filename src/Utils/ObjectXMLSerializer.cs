/*
 * Reads and writes an object of type T as an XML file through XmlSerializer; the overloads without
 * extra types pass an empty array, so every call builds its serializer the same way.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace LorleDor.Utils
{
    /// <summary>
    /// Loads and saves an object of type T as an XML file with XmlSerializer.
    /// </summary>
    internal static class ObjectXMLSerializer<T> where T : class
    {
        public static T Load(string path)
        {
            return Load(path, new Type[0]);
        }

        public static T Load(string path, Type[] extraTypes)
        {
            // The extra types let the serializer handle other classes that the object of type T
            // holds.
            XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);
            using (StreamReader reader = new StreamReader(path))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        public static void Save(T serializableObject, string path)
        {
            Save(serializableObject, path, new Type[0]);
        }

        public static void Save(T serializableObject, string path, Type[] extraTypes)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);
            // StreamWriter creates the file or overwrites an existing one, and the using block
            // closes it even when Serialize throws.
            using (StreamWriter writer = new StreamWriter(path))
            {
                serializer.Serialize(writer, serializableObject);
            }
        }
    }
}
