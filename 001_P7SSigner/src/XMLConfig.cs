using System.IO;
using System.Xml;

namespace P7SSigner
{
    /// <summary>
    /// Plain XML configuration file: one element a value, its comment beside it.
    /// </summary>
    class XMLConfig
    {
        private string _path;
        private XmlDocument _document = new XmlDocument();

        public XMLConfig(string path)
        {
            _path = path;
            _document.AppendChild(_document.CreateElement("configuration"));
        }

        /// <summary>
        /// Reads the configuration file.
        /// </summary>
        public void ReadConfiguration()
        {
            using (FileStream stream = File.OpenRead(_path))
            {
                _document.Load(stream);
            }
        }

        /// <summary>
        /// Returns the value of a setting, or null when the file lacks it.
        /// </summary>
        public string GetConfigValue(string name)
        {
            XmlNode node = _document.DocumentElement[name];
            return node == null ? null : node.InnerText;
        }

        public void SetConfigValue(string name, string value)
        {
            XmlElement node = _document.DocumentElement[name];
            if (node == null)
            {
                node = _document.CreateElement(name);
                _document.DocumentElement.AppendChild(node);
            }
            node.InnerText = value ?? string.Empty;
            node.IsEmpty = string.IsNullOrEmpty(value);
        }

        public void SetConfigValue(string name, string value, string comment)
        {
            if (_document.DocumentElement[name] == null)
            {
                _document.DocumentElement.AppendChild(_document.CreateComment(" " + comment + " "));
            }
            SetConfigValue(name, value);
        }

        /// <summary>
        /// Saves the configuration file with the given title.
        /// </summary>
        public void SaveConfigFile(string title)
        {
            _document.InsertBefore(_document.CreateComment(" " + title + " "), _document.DocumentElement);
            using (FileStream stream = File.Create(_path))
            {
                _document.Save(stream);
            }
        }
    }
}
