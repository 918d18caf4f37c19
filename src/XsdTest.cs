/*
 * Checks an XML file against one XSD schema by reading it through a schema-validating XmlReader,
 * and reports the first schema error with its line and position, or "正确" when there is none.
 */
using System.Xml;
using System.Xml.Schema;

namespace Tender
{
    /// <summary>
    /// 用XSD文件验证XML文件
    /// </summary>
    class XsdTest
    {
        /// <summary>
        /// 验证XML文件，正确时返回"正确"，否则返回错误及其所在的行和位置
        /// </summary>
        /// <param name="xmlFile"></param>
        /// <param name="xsdFile"></param>
        /// <returns></returns>
        public string ValidateFile(string xmlFile, string xsdFile)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            // A null target namespace makes the schema's own targetNamespace apply.
            settings.Schemas.Add(null, xsdFile);
            try
            {
                using (XmlReader reader = XmlReader.Create(xmlFile, settings))
                {
                    // Validation happens only as the reader advances, so the empty loop reads to
                    // the end just to drive it.
                    while (reader.Read())
                    {
                    }
                }
            }
            catch (XmlSchemaValidationException ex)
            {
                return ex.Message + "（行：" + ex.LineNumber + "，位置：" + ex.LinePosition + "）";
            }
            return "正确";
        }
    }
}
