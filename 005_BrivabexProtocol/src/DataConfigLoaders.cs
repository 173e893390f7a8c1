/*
 * Reads configs from XML files and forbidden keywords from plain text. DataConfigXmlLoader names
 * the XML root after the file and walks the config's type graph with AddXmlOverrides to collect
 * the overrides XmlSerializer needs. It then renames nested types whose short names collide and
 * deserializes with a reader that rejects DTDs. KeywordsTxtLoader hands the file's lines to
 * KeywordFilter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.IO;
using System.Xml.Serialization;

using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol
{
    public sealed class DataConfigXmlLoader : DataConfig.ILoader
    {
        public DataConfigXmlLoader(string baseDirectory)
        {
            m_baseDirectory = baseDirectory;
        }

        /// <summary>
        /// Load("Items") opens &lt;base&gt;/Items.xml and expects a root element named Items, which
        /// replaces any root name that T declares.
        /// </summary>
        T DataConfig.ILoader.Load<T>(string path)
        {
            path = Path.Combine(m_baseDirectory, path + ".xml");

            using (FileStream reader = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var rootName = Path.GetFileNameWithoutExtension(path);
                var xmlAttributes = new System.Xml.Serialization.XmlAttributes { XmlRoot = new System.Xml.Serialization.XmlRootAttribute(rootName) };
                var xmlAttrOverrides = new System.Xml.Serialization.XmlAttributeOverrides();
                // T's type-level override is registered here, which is why the rename loop below
                // skips typeof(T): XmlAttributeOverrides throws when a second type-level entry is
                // added for the same type.
                xmlAttrOverrides.Add(typeof(T), xmlAttributes);
                var types = new HashSet<Type>();
                AddXmlOverrides(typeof(T), xmlAttrOverrides, types);
                // XmlSerializer rejects two types that map to the same XML type name, so each
                // group of collected types sharing a Name is checked. For example, nested
                // A.ItemFall and B.ItemFall become A_ItemFall and B_ItemFall. Top-level types and
                // types that already carry an explicit XmlType keep their names.
                foreach (var sameName in types.GroupBy(t => t.Name).Where(g => g.Count() > 1))
                {
                    foreach (var type in sameName.Where(t => t.IsNested && t != typeof(T) && !t.IsDefined(typeof(XmlTypeAttribute), false)))
                        xmlAttrOverrides.Add(type, new XmlAttributes { XmlType = new XmlTypeAttribute(type.DeclaringType.Name + "_" + type.Name) });
                }
                var innerSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T), xmlAttrOverrides);
                // With DtdProcessing.Prohibit, a document containing a DTD makes the reader throw
                // XmlException, and a null XmlResolver leaves external references unresolved.
                var readerSettings = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null };
                using (var xmlReader = System.Xml.XmlReader.Create(reader, readerSettings))
                    return (T)innerSerializer.Deserialize(xmlReader);
            }
        }

        /// <summary>
        /// Adapts the config classes to XmlSerializer, which refuses three things they contain. A
        /// nullable member marked [XmlAttribute] is read from a child element of the same name
        /// instead, e.g. &lt;UnlockGold&gt;100&lt;/UnlockGold&gt;; a missing element leaves it null.
        /// A property with a private setter holds a value Validate computes and is not read. Every
        /// type met is collected in visited, so that the caller can rename nested types that share
        /// a short name (ItemFall, ModifierType).
        /// </summary>
        private static void AddXmlOverrides(Type type, XmlAttributeOverrides overrides, HashSet<Type> visited)
        {
            // A type is added to visited before the enum check, so nested enums also take part in
            // the name-collision pass, while string, object and primitives are never recorded. The
            // visited set also ends recursion on types that refer back to themselves.
            if (type == null || type == typeof(string) || type == typeof(object) || type.IsPrimitive || !visited.Add(type) || type.IsEnum)
                return;
            if (type.IsArray)
            {
                AddXmlOverrides(type.GetElementType(), overrides, visited);
                return;
            }
            // For List<T> or Nullable<T>, only the type arguments are walked; the members of the
            // System generic type itself are not examined.
            if (type.IsGenericType)
            {
                foreach (var argument in type.GetGenericArguments())
                    AddXmlOverrides(argument, overrides, visited);
                if (type.Namespace != null && type.Namespace.StartsWith("System"))
                    return;
            }
            // Members are read with DeclaredOnly, so base types and XmlInclude-listed types are
            // walked to reach members declared on those types.
            AddXmlOverrides(type.BaseType, overrides, visited);
            foreach (XmlIncludeAttribute include in type.GetCustomAttributes(typeof(XmlIncludeAttribute), false))
                AddXmlOverrides(include.Type, overrides, visited);

            // Methods, events and nested types give a null memberType and are skipped. Members
            // already marked XmlIgnore are skipped too, and their types are not walked.
            foreach (var member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                var memberType = member is FieldInfo ? ((FieldInfo)member).FieldType : member is PropertyInfo ? ((PropertyInfo)member).PropertyType : null;
                if (memberType == null || member.IsDefined(typeof(XmlIgnoreAttribute), false))
                    continue;
                var property = member as PropertyInfo;
                if (property != null && property.SetMethod != null && !property.SetMethod.IsPublic)
                {
                    // A value the config computes itself (public get, private set) is not read.
                    overrides.Add(type, member.Name, new XmlAttributes { XmlIgnore = true });
                    continue;
                }
                var attribute = (XmlAttributeAttribute)member.GetCustomAttribute(typeof(XmlAttributeAttribute), false);
                // Only nullable members are remapped. For example, an int? named UnlockGold marked
                // [XmlAttribute("gold")] is read from <gold>, while a non-nullable attribute
                // member stays an attribute.
                if (attribute != null && Nullable.GetUnderlyingType(memberType) != null)
                {
                    var attributes = new XmlAttributes();
                    attributes.XmlElements.Add(new XmlElementAttribute(string.IsNullOrEmpty(attribute.AttributeName) ? member.Name : attribute.AttributeName));
                    overrides.Add(type, member.Name, attributes);
                }
                // Types named in XmlElement and XmlArrayItem attributes are walked too, because a
                // member declared as one type can hold any of them.
                foreach (XmlElementAttribute element in member.GetCustomAttributes(typeof(XmlElementAttribute), false))
                    AddXmlOverrides(element.Type, overrides, visited);
                foreach (XmlArrayItemAttribute item in member.GetCustomAttributes(typeof(XmlArrayItemAttribute), false))
                    AddXmlOverrides(item.Type, overrides, visited);
                AddXmlOverrides(memberType, overrides, visited);
            }
        }

        private string m_baseDirectory;
    }

    public sealed class KeywordsTxtLoader : DataConfig.IKeywordsLoader
    {
        public KeywordsTxtLoader(string baseDirectory, string fileExtension = ".txt")
        {
            m_baseDirectory = baseDirectory;
            m_fileExtension = fileExtension;
        }

        /// <summary>
        /// Load("ForbiddenKeywords") reads &lt;base&gt;/ForbiddenKeywords.txt as UTF-8. Each line,
        /// blank lines included, becomes one entry in the array passed to KeywordFilter.
        /// </summary>
        KeywordFilter DataConfig.IKeywordsLoader.Load(string path)
        {
            path = Path.Combine(m_baseDirectory, path + m_fileExtension);
            string[] forbiddenList = File.ReadAllLines(path, Encoding.UTF8);
            return new KeywordFilter(forbiddenList);
        }

        private string m_baseDirectory;

        private string m_fileExtension;
    }
}
