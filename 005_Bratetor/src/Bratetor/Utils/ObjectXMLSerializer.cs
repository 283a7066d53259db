using System.IO;
using System.Xml.Serialization;

namespace Bratetor.Utils
{
    /// <summary>
    /// Saves an object to, and loads it from, an XML file (used for CalibrationData).
    /// </summary>
    public static class ObjectXMLSerializer<T> where T : class
    {
        public static void Save(T serializableObject, string path)
        {
            using (StreamWriter writer = new StreamWriter(path))
                new XmlSerializer(typeof(T)).Serialize(writer, serializableObject);
        }

        public static T Load(string path)
        {
            using (StreamReader reader = new StreamReader(path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
