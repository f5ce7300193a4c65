/*
 * Static extension helpers connect XML documents with WinForms controls and plain string maps.
 * They build small documents made of a declaration and one envelope root element, and serialize
 * them with AsString. They copy values between controls and same-named elements or attributes,
 * using each control's Tag text as the XML name and lowercase "true"/"false" for checkboxes. They
 * flatten nodes into dictionaries, HTML-encode or decode node values in place, look nodes up by
 * tag and "id" attribute, and render a document as a TreeView. No state is shared between calls,
 * but AppendNode needs a node whose OwnerDocument already has a root element, because it takes its
 * namespace from that root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Web;

namespace ObdeVik
{
    /// <summary>
    /// Controls are matched to XML names through Tag.ToString(), so a control whose Tag is null is
    /// skipped where the code checks for it, and fails to match where it does not. Checkbox
    /// detection compares the exact runtime type name, so a subclass of CheckBox is treated like
    /// any other control and uses Text.
    /// </summary>
    public static class XmlIO
    {
        /// <summary>
        /// Searches every descendant of the root element with the given tag name, in document
        /// order, and wraps one match in a fresh envelope document via BuildXml. An empty id picks
        /// the first match. Otherwise it picks the first element whose "id" attribute equals id.
        /// With &lt;item id="1"/&gt;&lt;item id="2"/&gt;, nodeName "item" and id "2" yield the
        /// second item inside the envelope. When nothing matches, it returns "".
        /// </summary>
        public static string CreateXmlFromNode(this XmlDocument xdoc, 
            string envelope, string _namespace, 
            string nodeName, string id = "")
        {
            string output = "";
            XmlNodeList xmlNodeItems = xdoc.DocumentElement.GetElementsByTagName(nodeName);
            if (id == "")
            {
                if (xmlNodeItems.Count > 0)
                {
                    output = BuildXml(xmlNodeItems[0].OuterXml, envelope, _namespace);
                }
            }
            else
            {
                foreach (XmlNode xnode in xmlNodeItems)
                {
                    foreach (XmlAttribute attr in xnode.Attributes)
                    {
                        if (attr.Name == "id")
                        {
                            if (attr.Value == id)
                            {
                                output = BuildXml(xnode.OuterXml, envelope, _namespace);
                                // This break only leaves the attribute loop; the check below ends
                                // the outer loop once a result exists.
                                break;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(output)) break;
                }
            }

            return output;
        }



        /// <summary>
        /// The fragment is parsed as the children of the new root. It is passed as OuterXml, so the
        /// envelope ends up holding a copy of the whole matched element.
        /// </summary>
        public static string BuildXml(string innerXml, string envelope, string headNamespace)
        {
            XmlDocument xdoc = CreateXmlDocument(envelope, headNamespace);
            xdoc.DocumentElement.InnerXml = innerXml;
            return xdoc.AsString();
        }

        /// <summary>
        /// The declaration is appended before the root because it must be the document's first
        /// node. An empty headNamespace gives a root element in no namespace.
        /// </summary>
        public static XmlDocument CreateXmlDocument(string envelope, string headNamespace)
        {
            XmlDocument xdoc = new XmlDocument();
            XmlDeclaration dec = xdoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xdoc.AppendChild(dec);
            XmlNode node = xdoc.CreateElement(envelope, headNamespace);
            xdoc.AppendChild(node);
            return xdoc;
        }



        /// <summary>
        /// Hidden controls and controls without a Tag are ignored, and so are empty values. Because
        /// AppendNode reuses an existing child of the same name, two controls with the same Tag
        /// write into one element, and the later value wins.
        /// </summary>
        public static void CreateXmlNodeByControl(this XmlNode parentNode, Control con)
        {
            if (con.Tag == null || !con.Visible) return;

            string tagname = con.Tag.ToString();
            string txt = con.GetType().ToString() == "System.Windows.Forms.CheckBox"
                           ? ((CheckBox)con).Checked.ToString().ToLower() : con.Text;
            if (txt == "")
                return;

            parentNode.AppendNode(tagname, txt);
        }

        /// <summary>
        /// Only the first attribute whose name equals the control's Tag is copied. A checkbox is
        /// checked only when the value is exactly the lowercase "true".
        /// </summary>
        public static void Update(this Control con, XmlAttributeCollection xcol)
        {
            if (xcol == null) return;

            foreach (XmlAttribute attr in xcol)
            {
                if (attr.Name == con.Tag.ToString())
                {
                    if (con.GetType().ToString() == "System.Windows.Forms.CheckBox")
                        ((CheckBox)con).Checked = (attr.Value == "true");
                    else
                        con.Text = attr.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// The matching attribute must already exist, because no new attribute is created. The
        /// default attrName "" never equals an XML attribute name, so by default only the Tag is
        /// matched.
        /// </summary>
        public static void Update(this XmlAttributeCollection xcol, Control con, string attrName = "")
        {
            if (con == null) return;

            foreach (XmlAttribute attr in xcol)
            {
                if (attr.Name == con.Tag.ToString() || attr.Name == attrName)
                {
                    if (con.GetType().ToString() == "System.Windows.Forms.CheckBox")
                        attr.Value = ((CheckBox)con).Checked.ToString().ToLower();
                    else
                        attr.Value = con.Text;
                    break;
                }
            }
        }
        
        /// <summary>
        /// Walks the control tree depth-first, handling a parent before its children. For each
        /// tagged control, it loads every element named by the Tag into the control. If
        /// AccessibleName is set, only elements whose parent element has that name are used. For
        /// example, Tag "name" with AccessibleName "customer" reads &lt;customer&gt;&lt;name&gt;
        /// but not &lt;supplier&gt;&lt;name&gt;. When several elements qualify, the last one
        /// visited sets the value.
        /// </summary>
        public static void UpdateRecursiv(this Control con, XmlDocument xdoc)
        {
            if (con.Tag != null)
            {
                XmlNodeList xnl = xdoc.DocumentElement.GetElementsByTagName(con.Tag.ToString());
                string parentName = con.AccessibleName == null ? "" : con.AccessibleName;
                foreach (XmlNode node in xnl)
                {
                    if (parentName == "" || parentName == node.ParentNode.Name)
                        con.Update(node);
                }
            }
            // Children are visited whether or not this control matched, so nested tagged controls
            // are filled as well.
            if (con.Controls.Count > 0)
                foreach (Control con1 in con.Controls)
                    con1.UpdateRecursiv(xdoc);
        }

        /// <summary>
        /// When the control's Tag does not match the node name, the same node is offered to every
        /// child control recursively. One element can therefore fill several nested controls that
        /// share its Tag. InnerText includes the text of all descendant nodes.
        /// </summary>
        public static void Update(this Control con, XmlNode node)
        {
            if (node == null) return;

            if (con.Tag != null && con.Tag.ToString() == node.Name)
            {
                if (con.GetType().ToString() == "System.Windows.Forms.CheckBox")
                    ((CheckBox)con).Checked = (node.InnerText == "true");
                else
                    con.Text = node.InnerText;
            }
            else
            {
                foreach (Control con1 in con.Controls)
                    con1.Update(node);
            }
        }

        /// <summary>
        /// Mirror of the control-to-node overload. Setting InnerText replaces all of the node's
        /// children with a single text node. If several controls in the subtree carry the node's
        /// name, the last one visited determines the stored text.
        /// </summary>
        public static void Update(this XmlNode node, Control con)
        {
            if (con == null) return;

            if (con.Tag != null && con.Tag.ToString() == node.Name)
            {
                if (con.GetType().ToString() == "System.Windows.Forms.CheckBox")
                    node.InnerText = ((CheckBox)con).Checked.ToString().ToLower();
                else
                    node.InnerText = con.Text;
            }
            else
            {
                foreach (Control con1 in con.Controls)
                    node.Update(con1);
            }
        }

        /// <summary>
        /// Serializes the whole document, including the declaration, through an XmlTextWriter with
        /// default formatting. The string is read inside both using blocks, before the writers are
        /// disposed.
        /// </summary>
        public static string AsString(this XmlDocument xmlDoc)
        {
            using (StringWriter strWriter = new StringWriter())
            {
                using (XmlTextWriter xw = new XmlTextWriter(strWriter))
                {
                    xmlDoc.WriteTo(xw);
                    return strWriter.ToString();
                }
            }
        }

        /// <summary>
        /// Maps attribute names to their values, keeping the first of any repeated name. It then
        /// adds the element's own name mapped to its InnerText when that text is non-empty. A null
        /// node, or a node without attributes such as a text node, gives an empty map. If an
        /// attribute carries the element's own name, the final Add throws ArgumentException.
        /// </summary>
        public static Dictionary<string, string> ToDictionary(this XmlNode node)
        {
            Dictionary<string, string> output = new Dictionary<string, string>();
            if (node != null && node.Attributes != null)
            {
                foreach (XmlAttribute xa in node.Attributes)
                {
                    if (!output.ContainsKey(xa.Name)) output.Add(xa.Name, xa.Value);
                }
                if (!string.IsNullOrEmpty(node.InnerText)) output.Add(node.Name, node.InnerText);
            }
            return output;
        }

        /// <summary>
        /// Flattens descendants into slash-separated paths, joining repeated keys with "|". For
        /// &lt;a&gt;&lt;b&gt;1&lt;/b&gt;&lt;c&gt;&lt;d&gt;2&lt;/d&gt;&lt;/c&gt;&lt;b&gt;3&lt;/b&gt;&lt;/a&gt;,
        /// calling on a gives {"b":"1|3", "c/d":"2"}. Attributes are ignored. ignoreNullValues only
        /// filters direct children, because the recursive calls pass false. A child with no child
        /// nodes, such as &lt;e/&gt;, maps to "".
        /// </summary>
        public static Dictionary<string, string> ToChildDictionary(this XmlNode node, bool ignoreNullValues)
        {
            Dictionary<string, string> output = new Dictionary<string, string>();
            foreach (XmlNode childnode in node.ChildNodes)
            {
                if (ignoreNullValues && string.IsNullOrEmpty(childnode.InnerText)) continue;
                if (childnode.ChildNodes.Count > 0)
                {
                    Dictionary<string, string> dicSubnode = childnode.ToChildDictionary(false);
                    foreach (string key in dicSubnode.Keys)
                    {
                        // A text child comes back under the empty key, so its value is stored
                        // under the child element's own name rather than "b/".
                        string subkey = key == "" ? childnode.Name : childnode.Name + "/" + key;
                        if (!output.ContainsKey(subkey))
                            output.Add(subkey, dicSubnode[key]);
                        else
                            output[subkey] = output[subkey] + "|" + dicSubnode[key];
                    }
                }
                else
                {
                    // A text node has the name "#text", which becomes the empty key that the
                    // caller folds into the parent element's name.
                    string childname = childnode.Name.StartsWith("#text") ? childnode.Name.Replace("#text", "") : childnode.Name;
                    if (!output.ContainsKey(childname))
                        output.Add(childname, childnode.InnerText);
                    else
                        output[childname] = output[childname] + "|" + childnode.InnerText;
                }
            }
            return output;
        }

        /// <summary>
        /// Ruft die komplette Xml-Struktur ab und wandelt dabei Zeichen, wie '<', '>' usw in Html kompatible...
        /// </summary>
        public static string HtmlEncode(this XmlDocument xdoc)
        {
            // Only the children of the root element are walked, and only through ChildNodes, which
            // never holds attributes. Element attribute values, and anything outside the root such
            // as the declaration, stay as they are. The document is changed in place before it is
            // serialized.
            if (xdoc.DocumentElement != null)
            {
                foreach (XmlNode node in xdoc.DocumentElement.ChildNodes)
                    HtmlEncodeNode(node);
            }
            return xdoc.AsString();
        }

        public static void HtmlEncodeNode(this XmlNode node)
        {
            // Only nodes with a Value change: text, CDATA, comment and attribute-value nodes, not
            // elements. A node whose Value was coded is not descended into, as an attribute's child
            // text holds the same value.
            if (node.Value != null) node.Value = HttpUtility.HtmlEncode(node.Value);
            else
                foreach (XmlNode node1 in node.ChildNodes)
                    HtmlEncodeNode(node1);
        }

        /// <summary>
        /// Ruft die komplette Xml-Struktur ab und wandelt alle Html-kodierten Elemente in Zeichen, hinitergewandelt,
        /// z.B. &lt; in < usw
        /// </summary>
        public static string HtmlDecode(this XmlDocument xdoc)
        {
            // Like HtmlEncode, this changes the caller's document in place and leaves element
            // attribute values untouched.
            if (xdoc.DocumentElement != null)
            {
                foreach (XmlNode node in xdoc.DocumentElement.ChildNodes)
                    HtmlDecodeNode(node);
            }
            return xdoc.AsString();
        }

        public static void HtmlDecodeNode(this XmlNode node)
        {
            // Decoding text that was never encoded turns literal sequences such as "&amp;" into
            // "&", so this is not a no-op on plain text.
            if (node.Value != null) node.Value = HttpUtility.HtmlDecode(node.Value);
            else
                foreach (XmlNode node1 in node.ChildNodes)
                    HtmlDecodeNode(node1);
        }

        /// <summary>
        /// With XmlResolver set to null, external DTDs and entities are not fetched while loading.
        /// On any load failure, the error is shown in a message box and null is returned, with
        /// xsdAllowed left at true.
        /// </summary>
        public static XmlDocument GetXmlDocument(string filepath, out bool xsdAllowed)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xsdAllowed = true;
            try
            {
                xdoc.Load(filepath);
                // The check searches the whole markup string, so "DOCTYPE" appearing in text or in
                // a comment also sets xsdAllowed to false.
                xsdAllowed = !xdoc.InnerXml.Contains("DOCTYPE");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't load or create XmlDocument. " + ex.Message, "XmlIO - GetXmlDocument Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                xdoc = null;
            }
            return xdoc;
        }

        /// <summary>
        /// Tries to parse the text as is. On failure, it converts the text to UTF-8 bytes, re-reads
        /// them with AsString1252 and parses again. If both attempts fail, it returns an empty
        /// XmlDocument, whose DocumentElement is null.
        /// </summary>
        public static XmlDocument GetXmlDocumentFromString(string content)
        {
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.LoadXml(content);
                return xdoc;
            }
            catch
            {
                try
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.XmlResolver = null;
                    byte[] bytes = content.AsBytes(Encoding.UTF8);
                    string str = bytes.AsString1252();
                    xdoc.LoadXml(str);
                    return xdoc;
                }
                catch { }

            }
            return new XmlDocument();
        }

        /// <summary>
        /// Returns the first descendant of the root with that tag name, or null when there is no
        /// root element or no match.
        /// </summary>
        public static XmlNode GetXmlNode(this XmlDocument xdoc, string nodeName)
        {
            if (xdoc.DocumentElement == null) return null;
            XmlNodeList xnl = xdoc.DocumentElement.GetElementsByTagName(nodeName);
            if (xnl != null && xnl.Count > 0)
                return xnl[0];
            return null;
        }

        public static XmlNode ChildByName(this XmlNode xnode, string name)
        {
            return ChildByName(xnode, name, null);
        }

        /// <summary>
        /// Checks only direct children, by their qualified Name. Passing xexclude skips that one
        /// node, which lets a caller find a second sibling with the same name. A null xnode gives
        /// null.
        /// </summary>
        public static XmlNode ChildByName(this XmlNode xnode, string name, XmlNode xexclude)
        {
            if (xnode != null)
                foreach (XmlNode node in xnode.ChildNodes)
                {
                    if(xexclude == null)
                    {
                        if (node.Name == name) return node;
                    }
                    else
                    {
                        if (node.Name == name && node != xexclude) return node;
                    }
                }
            return null;
        }


        /// <summary>
        /// liefert den XmlNode mit dem Attribute id="id" zurück
        /// </summary>
        /// <param name="tagname">der Tag Name des Xml Dokumentes </param>
        /// <param name="id">Wert inerhalb des id-Attributes</param>
        /// <returns>XmlNode</returns>
        public static XmlNode GetNodeById(string xmlcontent, string tagname, string id)
        {
            XmlNode node = null;
            // The content is parsed with the fallback of GetXmlDocumentFromString. The first
            // element of the tag whose "id" equals id is returned, or null when none matches.
            XmlDocument xdoc = GetXmlDocumentFromString(xmlcontent);
            XmlNodeList xnl = xdoc.DocumentElement.GetElementsByTagName(tagname);
            foreach (XmlNode xnode in xnl)
            {
                foreach (XmlAttribute attr in xnode.Attributes)
                {
                    if (attr.Name == "id")
                    {
                        if (attr.Value == id)
                        { 
                            node = xnode;
                            break;
                        }
                    }
                }
                if (node != null) break;
            }
            return node;
        }

        /// <summary>
        /// Unlike GetXmlDocumentFromString, there is no fallback or catch here, so a parse error
        /// reaches the caller as an exception.
        /// </summary>
        public static List<string> GetIdList(string xmlcontent, string tagname)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.LoadXml(xmlcontent);
            return GetIdList(xdoc, tagname);
        }

        /// <summary>
        /// Collects the "id" values of all matching elements in document order. Duplicates are
        /// kept, and elements without an id are skipped.
        /// </summary>
        public static List<string> GetIdList(this XmlDocument xdoc, string tagname)
        {
            List<string> idList = new List<string>();
            XmlNodeList xnl = xdoc.DocumentElement.GetElementsByTagName(tagname);
            foreach (XmlNode xnode in xnl)
            {
                foreach (XmlAttribute attr in xnode.Attributes)
                {
                    if (attr.Name == "id")
                        idList.Add(attr.Value);
                }
            }
            return idList;
        }


        /// <summary>
        /// Depth-first search that adds one entry to dic for each element named name. The entry
        /// maps child node names to their InnerText. Text children appear under "#text". A repeated
        /// child name gets the current entry count as a suffix, so children a, b, a give keys "a",
        /// "b", "a2". Matched elements are searched further, so nested elements with the same name
        /// also get entries.
        /// </summary>
        public static void GetXmlNodeList(ref Dictionary<int, Dictionary<string, string>> dic, XmlNode node, string name)
        {
            if (node == null) return;

            if (node.Name == name)
            {
                Dictionary<string, string> dicValues = new Dictionary<string, string>();
                bool isKeySet = false;
                int key = 0;
                if (node.Attributes != null)
                    foreach (XmlAttribute attr in node.Attributes)
                    {
                        if (attr.Name == "id")
                        {
                            isKeySet = true;
                            // A non-numeric id leaves key at 0, so two such elements collide on
                            // key 0.
                            int.TryParse(attr.Value, out key);
                            break;
                        }
                    }
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (dicValues.ContainsKey(childNode.Name))
                        dicValues.Add(childNode.Name + dicValues.Count.ToString(), childNode.InnerText);
                    else
                        dicValues.Add(childNode.Name, childNode.InnerText);
                }

                // Elements without an id are keyed by the current count of dic. Add throws
                // ArgumentException when a key already exists, for example when id "1" was used
                // earlier and the count later reaches 1.
                if (isKeySet)
                    dic.Add(key, dicValues);
                else
                    dic.Add(dic.Count, dicValues);
            }

            foreach (XmlNode childNode in node.ChildNodes)
                GetXmlNodeList(ref dic, childNode, name);
        }

        /// <summary>
        /// The search starts at the root's children, so the root element itself is never collected.
        /// Parse errors and duplicate keys are swallowed, and the entries gathered up to that point
        /// are returned.
        /// </summary>
        public static Dictionary<int, Dictionary<string, string>> GetXmlNodeListByName(string xmlcontent, string name)
        {
            Dictionary<int, Dictionary<string, string>> dic = new Dictionary<int, Dictionary<string, string>>();
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.LoadXml(xmlcontent);
                foreach (XmlNode node in xdoc.DocumentElement.ChildNodes)
                    GetXmlNodeList(ref dic, node, name);
            }
            catch { }

            return dic;
        }

        /// <summary>
        /// Because ToDictionary also maps the element's own name to its text, passing the element's
        /// name returns its inner text rather than an attribute.
        /// </summary>
        public static string GetAttribute(this XmlNode node, string attrName)
        {
            Dictionary<string, string> dic = node.ToDictionary();
            return dic.GetValue(attrName);
        }

        /// <summary>
        /// Reuses the first child with that name unless allowDuplicate is set, in which case a new
        /// child is always appended.
        /// </summary>
        public static XmlNode AppendNode(this XmlNode xnode, string name, string val, bool allowDuplicate = false)
        {
            XmlNode node = xnode.ChildByName(name);
            if (node == null || allowDuplicate)
            {
                // The new element takes the root's namespace. As a result, it shares the root's
                // default namespace and is not written with xmlns="".
                node = xnode.OwnerDocument.CreateElement(name, xnode.OwnerDocument.DocumentElement.NamespaceURI);
                xnode.AppendChild(node);
            }

            // The text is HTML-encoded before being stored; XmlDocument escapes it again on
            // output, so "<" is written as "&amp;lt;". Null or empty values leave any existing
            // text unchanged.
            if (!string.IsNullOrEmpty(val)) node.InnerText = HttpUtility.HtmlEncode(val);
            return node;
        }

        /// <summary>
        /// Attributes are added even when AppendNode returned an existing element. An attribute
        /// whose name already exists is replaced. Entries with empty values are skipped by
        /// AppendAttr.
        /// </summary>
        public static XmlNode AppendNodeWithAttr(this XmlNode xnode, 
            string name, string val, 
            Dictionary<string, string> dic, bool allowDuplicate = false)
        {
            XmlNode node = xnode.AppendNode(name, val, allowDuplicate);
            foreach (string key in dic.Keys)
                node.AppendAttr(key, dic[key]);
            return node;
        }

        /// <summary>
        /// Returns null and adds nothing when val is null or empty. The value is stored literally
        /// and escaped only on output, unlike AppendNode's text, which is HTML-encoded first. The
        /// new attribute has no namespace.
        /// </summary>
        public static XmlAttribute AppendAttr(this XmlNode xnode, string name, string val)
        {
            XmlAttribute xa = null;
            if (!string.IsNullOrEmpty(val))
            {
                xa = xnode.OwnerDocument.CreateAttribute(name);
                xnode.Attributes.Append(xa).InnerText = val;
            }
            return xa;
        }

        /// <summary>
        /// Every element with the given name, at any depth of the parsed input, is deep-copied into
        /// xmlDoc and appended under its root. ImportNode is needed because a node from another
        /// document cannot be appended directly. If a matching element contains another match, the
        /// inner one is copied twice, once on its own and once inside its ancestor.
        /// </summary>
        public static void AppendNodeToDoc(this XmlDocument xmlDoc, string xmlInput, string appendFromNodeName)
        {
            XmlDocument xdoc = XmlIO.GetXmlDocumentFromString(xmlInput);
            XmlNodeList xnl = xdoc.DocumentElement.GetElementsByTagName(appendFromNodeName);
            foreach (XmlNode xnode in xnl)
            {
                XmlNode node = xmlDoc.ImportNode(xnode, true);
                xmlDoc.DocumentElement.AppendChild(node);
            }
        }

        /// <summary>
        /// Removing FirstChild repeatedly avoids changing ChildNodes while iterating over it.
        /// Attributes are not child nodes and are kept.
        /// </summary>
        public static void RemoveChilds(this XmlNode xnode)
        {
            while (xnode.FirstChild != null)
            {
                xnode.RemoveChild(xnode.FirstChild);
            }
        }

        /// <summary>
        /// Reads the grandchildren of the root and keys them by the value of their first attribute.
        /// It fills two maps at once: the text map stores each node's InnerText, and the long map
        /// stores the value of the second attribute. Attributes are taken by position, not by name.
        /// For &lt;g&gt;&lt;e k="k1" n="v1"&gt;t1&lt;/e&gt;&lt;/g&gt;, the text map is {"k1":"t1"}
        /// and the long map is {"k1":"v1"}. The first occurrence of a key wins. Errors are
        /// swallowed after partial filling.
        /// </summary>
        public static Dictionary<string, string> GetObisMap(string obispath, bool longformat)
        {
            Dictionary<string, string> obis = new Dictionary<string, string>();
            Dictionary<string, string> obisLong = new Dictionary<string, string>();
            if (File.Exists(obispath))
            {
                try
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.XmlResolver = null;
                    xdoc.Load(obispath);
                    foreach (XmlNode node in xdoc.DocumentElement.ChildNodes)
                    {
                        foreach (XmlNode node1 in node.ChildNodes)
                        {
                            // Comments and text have no attributes and are skipped.
                            if (node1.Attributes == null) continue;
                            if (node1.Attributes.Count > 0)
                            {
                                if (!obis.ContainsKey(node1.Attributes[0].Value))
                                    obis.Add(node1.Attributes[0].Value, node1.InnerText);
                            }
                            if (node1.Attributes.Count > 1)
                            {
                                if (!obisLong.ContainsKey(node1.Attributes[0].Value))
                                    obisLong.Add(node1.Attributes[0].Value, node1.Attributes[1].Value);
                            }
                        }
                    }
                }
                catch { }
            }
            // longformat true returns the attribute map and false returns the text map; a missing
            // or unreadable file gives an empty map.
            if (longformat) return obisLong; else return obis;
        }

        /// <summary>
        /// Erstellt einen TreeView aus einem Xml Dokument
        /// </summary>
        /// <param name="doc">das XmlDoc aus dem die Datei erstellt werden soll</param>
        /// <returns>der erstellte TreeView</returns>
        public static TreeNode CreateTreeFromXml(XmlDocument doc)
        {
            // The root element becomes the top TreeNode. Its children are added only when its
            // first child is not text.
            TreeNode parent = null;
            bool hasChildren = true;
            parent = XmlIO.GetTreeNodeFromXmlNode(doc.DocumentElement, ref hasChildren);

            if (hasChildren)
            {
                foreach (XmlNode xnode in doc.DocumentElement.ChildNodes)
                    AddXmlNode(ref parent, xnode);
            }
            return parent;
        }


        /// <summary>
        /// Wird innerhalb eines rekursiven Aufrufes aufgerufen
        /// hier wird eine Tree Node gebaut in der Node angezeigt wird
        /// z.B. <name attr1="attrVal1">bla</name>
        /// </summary>
        /// <param name="xmlNode">XmlNode</param>
        /// <param name="hasChildren">false, falls der erste Kindknoten Text ist</param>
        /// <returns>das erstellte TreeNode</returns>
        private static TreeNode GetTreeNodeFromXmlNode(XmlNode xmlNode, ref bool hasChildren)
        {
            // Builds a label like <name attr1="attrVal1">. When the first child is a text node,
            // the label also gets that text with "\n" removed plus a closing tag, and hasChildren
            // becomes false. Any later children of that element are then not shown in the tree.
            // Attribute values are placed in the label unescaped. Comment or text nodes reached
            // through the recursion get labels such as <#text>.
            hasChildren = true;
            string strText = "";
            if (xmlNode.ChildNodes != null && xmlNode.ChildNodes.Count > 0)
            {
                //Wenn der erste Child Werte enthält - dann auch kein Kind
                if (xmlNode.ChildNodes[0].Name == "#text")
                {
                    hasChildren = false;
                }
            }

            strText = "<" + xmlNode.Name;
            if (xmlNode.Attributes != null)
            {
                foreach (XmlAttribute xa in xmlNode.Attributes)
                {
                    strText = strText + " " + xa.Name + "=\"" + xa.Value + "\"";
                }
            }
            strText = strText + ">";
            if (!hasChildren)
            {
                strText = strText + xmlNode.ChildNodes[0].InnerText.Replace("\n", "");
                strText = strText + "</" + xmlNode.Name + ">";
            }
            TreeNode tn = new TreeNode();
            // The GUID suffix gives each TreeNode a distinct key, even when many XML elements
            // share a name.
            tn.Name = xmlNode.Name + Guid.NewGuid().ToString();
            tn.Text = strText;
            tn.ToolTipText = xmlNode.Name;

            return tn;
        }

        /// <summary>
        /// Fügt ein XmlNode zum TreeView hinzu
        /// </summary>
        private static void AddXmlNode(ref TreeNode parent, XmlNode xmlNode)
        {
            // Each parent is expanded as children are added, so the finished tree appears fully
            // expanded.
            if (parent == null) return;
            bool hasChildren = true;
            TreeNode child = GetTreeNodeFromXmlNode(xmlNode, ref hasChildren);

            parent.Nodes.Add(child);
            parent.Expand();

            if (hasChildren)
            {
                foreach (XmlNode xnode in xmlNode.ChildNodes)
                    AddXmlNode(ref child, xnode);
            }
        }


        /// <summary>
        /// Produces pairs such as ' key="value"', each with a leading space, escaping the values
        /// with SecurityElement.Escape but not the keys. Empty values are left out, so
        /// {"a":"1","b":""} gives ' a="1"'.
        /// </summary>
        public static string GetXmlAttributesString(Dictionary<string, string> keyValues)
        {
            string returnValue = "";
            foreach (string key in keyValues.Keys)
            {
                if (keyValues[key] != "")
                    returnValue += " " + key + "=\"" + System.Security.SecurityElement.Escape(keyValues[key]) + "\"";

            }
            return returnValue;
        }

        /// <summary>
        /// Fügt in angegebenem Bindestrich Value; </summary>
        public static string CreateNodeText(string nodeName, Dictionary<string, string> dic)
        {
            // The entry whose key equals nodeName supplies the inner text instead of an attribute.
            // {"item":"x","a":"1"} with nodeName "item" gives <item a="1">x</item>. If the inner
            // text is empty or "-", only the opening tag is returned. The inner text is inserted
            // unescaped. A null dic gives "<item>".
            string returnValue = "<" + nodeName;
            string innerText = "";

            if (dic != null)
            {
                //Holt sich den Innertext raus, falls der Wert innerhalb des Bindestrich steht...
                foreach (string key in dic.Keys)
                {
                    if (key == nodeName)
                        innerText = dic[key];
                    else
                        if (dic[key] != "")
                            returnValue += " " + key + "=\"" + System.Security.SecurityElement.Escape(dic[key]) + "\"";
                }
            }
            returnValue += ">";

            //bei Leereintrag nicht erstellen
            if (innerText != "" && innerText != "-")
            {
                returnValue = returnValue + innerText + "</" + nodeName + ">";
            }
            return returnValue;
        }

        /// <summary>
        /// A leading "/" is kept, so "&lt;/a&gt;" yields "/a". An empty string yields "".
        /// </summary>
        public static string ExtractNodeNameFromXmlText(string text)
        {
            string returnValue = "";
            for (int k = 0; k < text.Length; k++)
            {
                // The loop skips '<' and stops at the first space or '>', so "<a>" yields "a".
                if (text[k] != '<' && text[k] != ' ' && text[k] != '>')
                {
                    returnValue += text[k];
                }
                else if (text[k] == '>' || text[k] == ' ')
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Reads attributes from the opening tag only. Keys are the trimmed characters before each
        /// "=", and values lie between the next pair of double quotes. Tracing '&lt;item a="1"
        /// b="x"&gt;': the text becomes 'a="1" b="x"', then "a" is mapped to "1" and "b" to "x". A
        /// repeated key makes Add throw ArgumentException.
        /// </summary>
        public static Dictionary<string, string> ExtractAttrDicFromXmlText(string text)
        {
            var returnValue = new Dictionary<string, string>();
            var nodeName = ExtractNodeNameFromXmlText(text);
            text = text.Replace("<" + nodeName, "");
            var i0 = text.IndexOf(">");
            // An index of 0 means ">" follows the name directly, so there are no attributes, as in
            // "<item>". An index of -1 means there is no ">" at all.
            if (i0 <= 0) return returnValue;
            text = text.Substring(0, i0);
            text = text.Trim();
            var key = "";
            for (int k = 0; k < text.Length; k++)
            {
                if (text[k] != '=')
                {
                    key += text[k];
                }
                else
                {
                    var value = "";
                    var k1 = text.IndexOf("\"", k);
                    if (k1 > 0)
                    {
                        var k2 = text.IndexOf("\"", k1+1);
                        if (k2 > 0)
                        {
                            value = text.Substring(k1 + 1, k2 - k1 - 1);
                            // Jumping to the closing quote keeps an "=" inside a value from being
                            // read as the start of another key.
                            k = k2;
                        }
                    }
                    key = key.Trim();
                    returnValue.Add(key, value);
                    key = "";
                }
            }
       
            return returnValue;
        }

        /// <summary>
        /// Collects the attribute value from each matching element, including the root itself when
        /// it matches. A parse error is shown in a message box, and whatever was collected is
        /// returned.
        /// </summary>
        public static List<string> GetListOfAttributeValues(string xmlcontent, string nodeName, string attrName)
        {
            var returnValue = new List<string>();
            try
            {
                var xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.LoadXml(xmlcontent);
                var xmlNode = xdoc.DocumentElement;
                var nodes = FindNodesWithAttrName(xmlNode, nodeName, attrName);
                foreach(var node in nodes)
                {
                    foreach(XmlAttribute attr in node.Attributes)
                    {
                        if(attr.Name == attrName)
                        {
                            returnValue.Add(attr.Value);
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return returnValue;
        }

        /// <summary>
        /// The caller's list is replaced by a new one. The return value tells whether any value was
        /// found.
        /// </summary>
        public static bool ExtractListOfAttributeValues(string xmlcontent, string nodeName, string attrName, ref List<string> values)
        {
            values = GetListOfAttributeValues(xmlcontent, nodeName, attrName);
            return (values.Count > 0);
        }

        /// <summary>
        /// Pre-order search that includes the start node. Matches are appended to the caller's
        /// list, which is not cleared first.
        /// </summary>
        public static void FindNodesByName(this XmlNode node, ref List<XmlNode> foundNodes, string nodeName)
        {
            if (node == null) return;
            if (node.Name == nodeName) foundNodes.Add(node);
            foreach (XmlNode childnode in node.ChildNodes)
                FindNodesByName(childnode, ref foundNodes, nodeName);
        }

        /// <summary>
        /// Erstellt in DataList mit Nodes die den geforderten Namen und Attribute haben
        /// </summary>
        public static List<XmlNode> FindNodesWithAttrName(this XmlNode node, string nodeName, string attrName)
        {
            // An empty attrName gives an empty list. Otherwise the name matches are filtered down
            // to those that carry that attribute.
            if (node == null || string.IsNullOrEmpty(attrName)) return new List<XmlNode>();


            var foundNodes1 = new List<XmlNode>();
            FindNodesByName(node, ref foundNodes1, nodeName);
            if (foundNodes1.Count == 0) return foundNodes1;

            var foundNodes = new List<XmlNode>();
            foreach(var foundNode in foundNodes1)
            {
                foreach (XmlAttribute attr in foundNode.Attributes)
                {
                    if(attr.Name == attrName)
                    {
                        foundNodes.Add(foundNode);
                        break;
                    }
                }
            }
            return foundNodes;
        }

        static public void RowFromList(this DataGridView dgv, List<string> list)
        {
            // A string[] converts to object[], so Rows.Add treats it as its params array and puts
            // each string into its own cell.
            var row = new string[list.Count];
            int i = 0;
            foreach (string val in list)
            {
                row[i] = val;
                i++;
            }
            dgv.Rows.Add(row);
        }

        public static XmlDocument CreateXMLDocumentFromDic(Dictionary<string, string> dic, string envelope, string namespaceName = "")
        {
            XmlDocument doc = CreateXmlDocument(envelope, namespaceName);
            foreach(string key in dic.Keys)
            {
                var key1 = key;
                // XML names cannot start with a digit, so such keys get a "_" prefix. For example,
                // "1a" becomes <_1a>. If "_1a" is also a key, both entries land in the same
                // element, because AppendNode reuses it, and the later non-empty value wins.
                if (key1[0] >= '0' && key1[0] <= '9') key1 = "_" + key1;
                doc.DocumentElement.AppendNode(HttpUtility.HtmlEncode(key1), dic[key]);
            }
            return doc;
        }
    }

}
