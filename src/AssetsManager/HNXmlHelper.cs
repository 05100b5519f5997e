/*
 * Thin XmlSerializer wrappers that read an object from a file or a string and write one to a file,
 * building a new serializer on each call.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace AssetsManager
{
    /// <summary>
    /// XmlSerializer 读写
    /// </summary>
    public class HNXmlHelper
    {
        public static T ReadXML<T>(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static T ParseXML<T>(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public static void WriteXML<T>(string path, T obj)
        {
            // The target folder is created first, then the file is overwritten as UTF-8 without a
            // byte order mark.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (StreamWriter writer = new StreamWriter(path, false, new UTF8Encoding(false)))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
            }
        }
    }
}
