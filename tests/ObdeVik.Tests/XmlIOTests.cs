/*
 * Covers the XmlIO helpers: building documents and envelopes, moving values between tagged
 * controls and XML, and reading nodes into dictionaries and id lists. It also covers HTML-coding
 * of text, loading from files and strings, finding, adding and removing nodes, OBIS maps, tree
 * views and raw XML snippets. Controls are matched to nodes and attributes through their Tag.
 * Documents come from GetXmlDocumentFromString. Load errors either open a message box, which a Ui
 * timer closes, or give a document without a root.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace ObdeVik.Tests
{
    public class XmlIOTests
    {
        /// <summary>
        /// Every serialized document is expected to start with this UTF-8 declaration.
        /// </summary>
        private const string Decl = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";

        private static XmlDocument Doc(string xml)
        {
            return XmlIO.GetXmlDocumentFromString(xml);
        }

        [Fact]
        public void BuildsDocumentsAndEnvelopes()
        {
            var doc = XmlIO.CreateXmlDocument("env", "urn:x");
            Assert.Equal(Decl + "<env xmlns=\"urn:x\" />", doc.AsString());
            // BuildXml wraps the given fragment in the named root; an empty namespace adds no
            // xmlns.
            Assert.Equal(Decl + "<env><a>1</a></env>", XmlIO.BuildXml("<a>1</a>", "env", ""));

            var items = Doc("<r><item id=\"1\">a</item><item id=\"2\">b</item></r>");
            // Without an id the first matching node is copied; with one, only the node whose id
            // attribute equals it is copied; with no such node the result is empty text.
            Assert.Equal(Decl + "<env><item id=\"1\">a</item></env>", items.CreateXmlFromNode("env", "", "item"));
            Assert.Equal(Decl + "<env><item id=\"2\">b</item></env>", items.CreateXmlFromNode("env", "", "item", "2"));
            Assert.Equal("", items.CreateXmlFromNode("env", "", "item", "3"));

            var fromDic = XmlIO.CreateXMLDocumentFromDic(new Dictionary<string, string> { { "1a", "x" }, { "b", "y<" } }, "root", "urn:y");
            // A name starting with a digit gets a leading '_', and the '<' is escaped by the call
            // and then escaped again when the text is serialized.
            Assert.Equal(Decl + "<root xmlns=\"urn:y\"><_1a>x</_1a><b>y&amp;lt;</b></root>", fromDic.AsString());
        }

        [Fact]
        public void FillsControlsFromXmlAndXmlFromControls()
        {
            var doc = Doc("<r><name>n</name><on>true</on><p><name>inner</name></p></r>");
            var form = new Form();
            var name = new TextBox { Tag = "name", AccessibleName = "p" };
            var on = new CheckBox { Tag = "on" };
            var panel = new Panel();
            panel.Controls.Add(on);
            form.Controls.Add(name);
            form.Controls.Add(panel);
            // The TextBox's AccessibleName "p" makes it read the name inside <p>, so it gets
            // "inner", not "n"; the CheckBox inside the panel is reached recursively.
            form.UpdateRecursiv(doc);
            Assert.Equal("inner", name.Text);
            Assert.True(on.Checked);

            var box = new TextBox { Tag = "v" };
            panel.Controls.Add(box);
            // The panel's tagged child takes its text from the child element named by its Tag.
            panel.Update(Doc("<v>from node</v>").DocumentElement);
            Assert.Equal("from node", box.Text);
            var attrs = Doc("<r v=\"from attr\" x=\"1\" />").DocumentElement.Attributes;
            // From an attribute collection the control takes the attribute named by its Tag, so
            // "x" is ignored.
            box.Update(attrs);
            Assert.Equal("from attr", box.Text);
            box.Text = "back";
            attrs.Update(box);
            // Here the attribute "x" is named explicitly and receives the text, since the Tag
            // "none" matches no attribute.
            attrs.Update(new TextBox { Tag = "none", Text = "by name" }, "x");
            Assert.Equal(new[] { "back", "by name" }, attrs.Cast<XmlAttribute>().Select(a => a.Value));
            var node = doc.GetXmlNode("on");
            on.Checked = false;
            // The node takes the state of the CheckBox with the same Tag anywhere in the form,
            // written as lower-case "false".
            node.Update(form);
            Assert.Equal("false", node.InnerText);

            var parent = XmlIO.CreateXmlDocument("c", "").DocumentElement;
            // Hidden controls, empty texts and controls without a Tag add no node, while an
            // unchecked CheckBox still adds "false".
            parent.CreateXmlNodeByControl(new TextBox { Tag = "v", Text = "back" });
            parent.CreateXmlNodeByControl(new CheckBox { Tag = "on" });
            parent.CreateXmlNodeByControl(new TextBox { Tag = "hidden", Text = "h", Visible = false });
            parent.CreateXmlNodeByControl(new TextBox { Tag = "empty" });
            parent.CreateXmlNodeByControl(new TextBox { Text = "no tag" });
            Assert.Equal("<v>back</v><on>false</on>", parent.InnerXml);
        }

        [Fact]
        public void ReadsXmlIntoDictionariesAndIdLists()
        {
            const string xml = "<r><row id=\"4\"><v>a</v><v>b</v><w>c</w></row><g><row><v>d</v></row></g><row id=\"x\" /></r>";
            var doc = Doc(xml);
            var row = doc.GetXmlNode("row");
            // Attributes become entries, and the element's concatenated text is stored under its
            // own name.
            Assert.Equal(new Dictionary<string, string> { { "id", "4" }, { "row", "abc" } }, row.ToDictionary());
            Assert.Equal("4", row.GetAttribute("id"));
            // Keys are paths below the root; repeated elements join their texts with '|', the
            // empty row still adds a key, and true leaves that empty entry out.
            Assert.Equal(new Dictionary<string, string> { { "row/v", "a|b" }, { "row/w", "c" }, { "g/row/v", "d" }, { "row", "" } },
                doc.DocumentElement.ToChildDictionary(false));
            Assert.False(doc.DocumentElement.ToChildDictionary(true).ContainsKey("row"));

            var lists = XmlIO.GetXmlNodeListByName(xml, "row");
            // The row with the numeric id 4 is keyed by it; the id-less row and the row with id
            // "x" get keys 1 and 0.
            Assert.Equal(new[] { 4, 1, 0 }, lists.Keys);
            // Repeated child names get a number suffix, so the second <v> becomes "v1".
            Assert.Equal(new Dictionary<string, string> { { "v", "a" }, { "v1", "b" }, { "w", "c" } }, lists[4]);
            // Unparsable XML gives an empty result.
            Assert.Empty(XmlIO.GetXmlNodeListByName("<bad", "row"));

            // Every row with an id attribute contributes, numeric or not, in document order.
            Assert.Equal(new List<string> { "4", "x" }, XmlIO.GetIdList(xml, "row"));
            Assert.Equal(new List<string> { "4", "x" }, doc.GetIdList("row"));
            Assert.Equal("c", XmlIO.GetNodeById(xml, "row", "4").ChildByName("w").InnerText);
            Assert.Null(XmlIO.GetNodeById(xml, "row", "5"));
        }

        [Fact]
        public void HtmlEncodesAndDecodesTheText()
        {
            var doc = Doc("<r a=\"&lt;\"><c b=\"&amp;\">x &amp; y</c></r>");
            // HtmlEncode codes only element text, so its "&amp;" gains another level, while
            // attribute values stay as they are.
            Assert.Equal("<r a=\"&lt;\"><c b=\"&amp;\">x &amp;amp; y</c></r>", doc.HtmlEncode());
            Assert.Equal("<r a=\"&lt;\"><c b=\"&amp;\">x &amp; y</c></r>", doc.HtmlDecode());
            var c = doc.GetXmlNode("c");
            c.HtmlEncodeNode();
            // InnerText now holds the escaped form as literal characters.
            Assert.Equal("x &amp; y", c.InnerText);
            c.HtmlDecodeNode();
            Assert.Equal("x & y", c.InnerText);
        }

        [Fact]
        public void AttributeValuesAreCodedOnce()
        {
            // On attributes each call applies one level of coding: "<" becomes "&lt;", and
            // "&amp;gt;" decodes only as far as "&gt;".
            var r = Doc("<r />").DocumentElement;
            r.SetAttribute("kind", "a<b");
            r.SetAttribute("note", "5 &amp;gt; 4");
            var attrs = r.Attributes;
            attrs["kind"].HtmlEncodeNode();
            Assert.Equal("a&lt;b", attrs["kind"].Value);
            attrs["note"].HtmlDecodeNode();
            Assert.Equal("5 &gt; 4", attrs["note"].Value);
        }

        [Fact]
        public void LoadsXmlFromAFileOrAString()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<r><a/></r>");
            bool xsdAllowed;
            Assert.Equal("r", XmlIO.GetXmlDocument(path, out xsdAllowed).DocumentElement.Name);
            // xsdAllowed is true for a file without a DOCTYPE; with one the document still loads
            // but the flag is false.
            Assert.True(xsdAllowed);
            File.WriteAllText(path, "<!DOCTYPE r><r/>");
            Assert.NotNull(XmlIO.GetXmlDocument(path, out xsdAllowed));
            Assert.False(xsdAllowed);
            Assert.Equal("a", Doc("<a/>").DocumentElement.Name);
        }

        [Fact]
        public void LoadErrorsGiveAMessageOrAnEmptyDocument()
        {
            string title = null;
            Ui.OnForm(Ui.IsMessageBox, f => { title = f.Text; f.Close(); });
            bool xsdAllowed;
            // A missing file gives null and a message box with this title.
            Assert.Null(XmlIO.GetXmlDocument(Path.Combine(Path.GetTempPath(), "missing-obdevik.xml"), out xsdAllowed));
            Assert.Equal("XmlIO - GetXmlDocument Error", title);
            // Bad XML from a string gives a document without a root instead of null.
            Assert.Null(Doc("<not xml").DocumentElement);
        }

        [Fact]
        public void FindsAddsAndRemovesNodesAndAttributes()
        {
            var doc = Doc("<r><a n=\"1\">x</a><a>y</a><b><a n=\"2\" /></b></r>");
            var first = doc.GetXmlNode("a");
            Assert.Equal("x", first.InnerText);
            Assert.Null(doc.GetXmlNode("zz"));
            // The second argument is the sibling after which the search continues, so the second
            // <a> is found.
            Assert.Equal("y", doc.DocumentElement.ChildByName("a", first).InnerText);

            var nodes = new List<XmlNode>();
            doc.DocumentElement.FindNodesByName(ref nodes, "a");
            // FindNodesByName searches all descendants, including the <a> nested in <b>.
            Assert.Equal(3, nodes.Count);
            // Only the two <a> elements that carry an n attribute count.
            Assert.Equal(2, doc.DocumentElement.FindNodesWithAttrName("a", "n").Count);
            const string xml = "<r><a n=\"1\" /><a /><b><a n=\"2\" /></b></r>";
            Assert.Equal(new List<string> { "1", "2" }, XmlIO.GetListOfAttributeValues(xml, "a", "n"));
            var values = new List<string>();
            // No <a> carries the attribute m, so the call reports false.
            Assert.False(XmlIO.ExtractListOfAttributeValues(xml, "a", "m", ref values));

            var root = doc.DocumentElement;
            root.AppendNode("c", "1");
            root.AppendNode("c", "2");
            root.AppendNode("c", "3", true);
            // An empty value creates no attribute and gives null.
            Assert.Null(root.AppendAttr("k", ""));
            // Attributes with empty values are left out, and an empty node value gives a
            // self-closing element.
            root.AppendNodeWithAttr("d", "", new Dictionary<string, string> { { "k", "v" }, { "e", "" } });
            Assert.EndsWith("<c>2</c><c>3</c><d k=\"v\" /></r>", root.OuterXml);

            // Every <e> in the fragment, nested ones too, is appended to the root.
            doc.AppendNodeToDoc("<x><e>1</e><f><e>2</e></f></x>", "e");
            Assert.EndsWith("<e>1</e><e>2</e></r>", root.OuterXml);
            // RemoveChilds clears every child node of the root.
            root.RemoveChilds();
            Assert.False(root.HasChildNodes);
        }

        [Fact]
        public void BadXmlForAttributeValuesShowsAMessage()
        {
            int boxes = 0;
            Ui.OnForm(Ui.IsMessageBox, f => { boxes++; f.Close(); });
            // Unparsable XML gives an empty list and exactly one message box.
            Assert.Empty(XmlIO.GetListOfAttributeValues("<bad", "a", "n"));
            Assert.Equal(1, boxes);
        }

        [Fact]
        public void LoadsAnObisMapShortOrLong()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<map><g><!-- meter --><c id=\"1.8.0\" long=\"Energy import\">E+</c><c id=\"1.8.0\" long=\"dup\">dup</c><c id=\"2.8.0\">E-</c></g></map>");
            // The first entry for a duplicate id wins and the comment is skipped; true takes the
            // long attribute and drops entries without one, while false takes the element text.
            Assert.Equal(new Dictionary<string, string> { { "1.8.0", "Energy import" } }, XmlIO.GetObisMap(path, true));
            Assert.Equal(new Dictionary<string, string> { { "1.8.0", "E+" }, { "2.8.0", "E-" } }, XmlIO.GetObisMap(path, false));
            // A missing file gives an empty map.
            Assert.Empty(XmlIO.GetObisMap(path + ".missing", false));
        }

        [Fact]
        public void ShowsADocumentAsATree()
        {
            var tree = XmlIO.CreateTreeFromXml(Doc("<r a=\"1\"><b>t</b><c><d /></c></r>"));
            // Each tree node shows the element's opening tag with its attributes, and its tooltip
            // shows the element name.
            Assert.Equal("<r a=\"1\">", tree.Text);
            Assert.Equal("r", tree.ToolTipText);
            // An element holding only text is shown inline on one line and gets no child nodes; an
            // element with children shows just its opening tag.
            Assert.Equal(new[] { "<b>t</b>", "<c>" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("<d>", tree.Nodes[1].Nodes[0].Text);
            Assert.Empty(tree.Nodes[0].Nodes);
        }

        [Fact]
        public void XmlTextSnippetsAndTheirAttributes()
        {
            var attrs = new Dictionary<string, string> { { "a", "1" }, { "b", "" }, { "n", "t" } };
            // Empty values are left out, and each attribute is written with a leading space.
            Assert.Equal(" a=\"1\" n=\"t\"", XmlIO.GetXmlAttributesString(attrs));
            // The entry named like the node supplies its text instead of an attribute; "-" leaves
            // only the opening tag, and null gives a bare tag.
            Assert.Equal("<n a=\"1\">t</n>", XmlIO.CreateNodeText("n", attrs));
            attrs["n"] = "-";
            Assert.Equal("<n a=\"1\">", XmlIO.CreateNodeText("n", attrs));
            Assert.Equal("<n>", XmlIO.CreateNodeText("n", null));

            Assert.Equal("a", XmlIO.ExtractNodeNameFromXmlText("<a>"));
            Assert.Equal("a", XmlIO.ExtractNodeNameFromXmlText("<a x=\"1\">"));
            // Only double-quoted values are read, so the single-quoted y gets empty text.
            Assert.Equal(new Dictionary<string, string> { { "x", "1" }, { "y", "" } }, XmlIO.ExtractAttrDicFromXmlText("<a x=\"1\" y='2'>t</a>"));
            Assert.Empty(XmlIO.ExtractAttrDicFromXmlText("<a>t</a>"));
        }
    }
}
