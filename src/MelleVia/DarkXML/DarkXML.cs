/*
 * Holds an XML element as a mutable tree of DarkXML nodes and converts between that tree and
 * markup. Each node has a name, a string attribute map, an ordered child list, a parent link and
 * optional raw text. ParseOutterXML reads one element's name and attributes. ParseInnerXML then
 * builds a child node for each nested element by running the same two steps on that element's
 * markup, or keeps plain content as text. The add and remove methods keep each child's Parent
 * pointing at the node that lists it, ToXMLString walks the tree back into indented markup, and
 * Load and Save move that markup to and from a file.
 */
using System;
using System.IO;
using UnityEngine;
using System.Xml;
using System.Security;
using System.Collections.Generic;


namespace MelleVia.DarkXML
{
    /// <summary>
    /// Nodes compare by reference, since Equals is not overridden, so child lookups and removals
    /// match the exact instance.
    /// </summary>
    public class DarkXML
    {
        // Properties
        private Dictionary<string, string> _attributes;
        /// <summary>
        /// Parsed nodes keep document order and other nodes keep insertion order; this order
        /// decides child indexes, GetChild counting and serialization order.
        /// </summary>
        private List<DarkXML> _children;
        /// <summary>
        /// Stays null until a parse sees non-empty content. After such a parse it holds the raw
        /// inner markup as given, unless children were built from it.
        /// </summary>
        private string _text;
        /// <summary>
        /// Set only by AddChild and AddChildAt and cleared by the remove methods; null for a root
        /// or a detached node.
        /// </summary>
        public DarkXML Parent { get; private set; } // readonly
        /// <summary>
        /// Written to output exactly as set, with no check that it is a valid XML name; parsed
        /// nodes get the qualified name including any prefix.
        /// </summary>
        public string Name {
            get;
            set;
        }
        /// <summary>
        /// Null for nodes built from a string; Load sets it, each node parsed under that root gets
        /// the same path, and GetAttribute&lt;T&gt; quotes it in its error.
        /// </summary>
        public string FilePath{
            get;
            private set;
        }
        public string Text {
            get {
                // With no stored text the value is rebuilt from the children, so after parsing
                // <a><c>moo</c></a> it is "<c>moo</c>", and for an empty leaf it is the empty
                // string.
                if(_text == null) {
                    return ToInnerXMLString();
                }
                return _text;
            }
            set {
                // Old children and text are dropped first, so the new value replaces them
                // instead of adding to them.
                RemoveChildren();
                _text = null;
                ParseInnerXML(value);
            }
        }

        // Consructor
        public DarkXML()
        {
            _attributes = new Dictionary<string, string>();
            _children = new List<DarkXML>();
        }

        public DarkXML(string data) : this()
        {
            ParseOutterXML(data);
        }

        /// <summary>
        /// FilePath is assigned before parsing because ParseInnerXML passes it on to each child it
        /// builds.
        /// </summary>
        private DarkXML(string data, string filepath) : this()
        {
            FilePath = filepath;
            ParseOutterXML(data);
        }

        /// <summary>
        /// Overwrites the file with ToXMLString output using StreamWriter's default UTF-8 encoding,
        /// with no XML declaration; the finally block closes the file even when serializing throws.
        /// </summary>
        public static void Save(string path, DarkXML xml)
        {
            StreamWriter sw = new StreamWriter(path);
            try {
                sw.Write(xml.ToXMLString());
            } finally {
                sw.Close();
            }
        }

        /// <summary>
        /// Reads the whole file and closes it before parsing, so a parse error still leaves the
        /// file closed; relative paths resolve against the process working directory.
        /// </summary>
        public static DarkXML Load(string path)
        {
            StreamReader sr = new StreamReader(path);
            string data;
            try {
                data = sr.ReadToEnd();
            } finally {
                sr.Close();
            }
            return new DarkXML(data, path);
        }

        // Methods
        public bool IsLeaf() { return _children.Count == 0; }

        /// <summary>
        /// Tests ancestors nearest first, never this node itself, and returns null once the root is
        /// passed without a match.
        /// </summary>
        public DarkXML FindParent(Predicate<DarkXML> condition) {
            if(Parent == null) {
                return null;
            }

            if(condition(Parent)){
                return Parent;
            }

            return Parent.FindParent(condition);
        }

        /// <summary>
        /// Looks only at direct children and returns the first match in list order, or null.
        /// </summary>
        public DarkXML FindChild(Predicate<DarkXML> condition){
            return _children.Find(condition);
        }

        public List<DarkXML> FindChildren(Predicate<DarkXML> condition){
            return _children.FindAll(condition);
        }

        /// <summary>
        /// Depth-first pre-order: each child is tested before its own descendants and before later
        /// siblings, so in &lt;x&gt;&lt;a&gt;&lt;b/&gt;&lt;/a&gt;&lt;b/&gt;&lt;/x&gt; a search for
        /// b returns the nested one.
        /// </summary>
        public DarkXML FindDeepChild(Predicate<DarkXML> condition) {
            for (int i = 0; i < _children.Count; i++) {
                DarkXML child = _children [i];
                if (condition(child)) {
                    return child;
                }

                DarkXML chd = child.FindDeepChild(condition);
                if(chd != null) {
                    return chd;
                }
            }

            return null;
        }

        /// <summary>
        /// Does not descend into a matching node, so for &lt;x&gt;&lt;a id='1'&gt;&lt;b
        /// id='1'/&gt;&lt;/a&gt;&lt;/x&gt; a search for id 1 returns only a.
        /// </summary>
        public List<DarkXML> FindDeepChildren(Predicate<DarkXML> condition) {
            List<DarkXML> result = new List<DarkXML>();
            for (int i = 0; i < _children.Count; i++) {
                DarkXML child = _children [i];
                if (condition(child)) {
                    result.Add (child);
                } else {
                    result.AddRange(child.FindDeepChildren (condition));
                }
            }

            return result;
        }

        /// <summary>
        /// HasAttribute(key, true) on each child recurses again, so the whole subtree below this
        /// node is searched, not just one level.
        /// </summary>
        public bool ChildHasAttribute(string key) {
            for (int i = 0; i < _children.Count; i++) {
                DarkXML child = _children [i];
                if (child.HasAttribute (key, true)) {
                    return true;
                }
            }

            return false;
        }

        public bool HasAttribute(string key) {
            return _attributes.ContainsKey (key);
        }

        public bool HasAttribute(string key, bool includeChildren){
            if (includeChildren) {
                return HasAttribute (key) || ChildHasAttribute (key);
            } else {
                return HasAttribute (key);
            }
        }

        /// <summary>
        /// Searches the full subtree by the same recursion as ChildHasAttribute.
        /// </summary>
        public bool ChildAttributeEquals(string key, string value) {
            for (int i = 0; i < _children.Count; i++) {
                DarkXML child = _children [i];
                if (child.AttributeEquals (key, value, true)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ContainsKey is checked first so a missing key gives false instead of a
        /// KeyNotFoundException; values compare by ordinal string equality.
        /// </summary>
        public bool AttributeEquals(string key, string value) {
            return _attributes.ContainsKey (key) && _attributes [key] == value;
        }

        public bool AttributeEquals(string key, string value, bool includeChildren){
            if (includeChildren) {
                return AttributeEquals (key, value) || ChildAttributeEquals (key, value);
            } else {
                return AttributeEquals (key, value);
            }
        }

        /// <summary>
        /// Searches the full subtree by the same recursion as ChildHasAttribute.
        /// </summary>
        public bool ChildNameEquals(string name){
            for (int i = 0; i < _children.Count; i++) {
                DarkXML child = _children [i];
                if (child.NameEquals (name, true)) {
                    return true;
                }
            }

            return false;
        }

        public bool NameEquals(string name){
            return Name == name;
        }

        public bool NameEquals(string name, bool includeChildren){
            if (includeChildren) {
                return NameEquals (name) || ChildNameEquals (name);
            } else {
                return NameEquals (name);
            }
        }



        // Attribute
        public string GetAttribute(string key)
        {
            // Returns the stored string unconverted, or null when the key is absent.
            if(!_attributes.ContainsKey(key)){
                return null;
            }

            return _attributes [key].ToString();
        }

        public T GetAttribute<T>(string key) {
            return GetAttribute<T> (key, default(T));
        }

        /// <summary>
        /// A missing key returns defaultVal without conversion, so GetAttribute&lt;int&gt; with no
        /// default gives 0.
        /// </summary>
        public T GetAttribute<T>(string key, T defaultVal) {
            if (!_attributes.ContainsKey(key)) {
                return defaultVal;
            }

            try {
                // Convert.ChangeType parses with the current culture, the same culture the
                // ToString calls in SetAttribute use, so "10.5" becomes 10.5f only where '.' is
                // the decimal separator. Any failure becomes an XmlException naming T, the key,
                // this node's tag and FilePath.
                return (T) Convert.ChangeType(_attributes[key], typeof(T));
            } catch(Exception e) {
                throw new XmlException ("Expected attribute of type " + typeof(T) + " in [" + key + "] in " + ToOutterXMLString() + " File: " + FilePath + "\noriginal exception:" + e);
            }
        }

        /// <summary>
        /// Adds the key or replaces its value; the int, float, bool and object overloads all store
        /// value.ToString(), so a bool is stored as "True" and read back by
        /// GetAttribute&lt;bool&gt;.
        /// </summary>
        public void SetAttribute(string key, string value)
        {
            _attributes[key] = value;
        }

        public void SetAttribute(string key, int value)
        {
            SetAttribute(key, value.ToString());
        }

        public void SetAttribute(string key, float value)
        {
            SetAttribute(key, value.ToString());
        }

        public void SetAttribute(string key, bool value)
        {
            SetAttribute(key, value.ToString());
        }

        public void SetAttribute(string key, object value)
        {
            SetAttribute(key, value.ToString());
        }

        public List<string> GetAttributeNames()
        {
            List<string> result = new List<string>();

            foreach(string key in _attributes.Keys)
            {
                result.Add(key);
            }

            // Sorted with the default string comparer, unlike serialization, which writes keys in
            // the dictionary's enumeration order.
            result.Sort();

            return result;
        }


        // Children

        public void AddChild(DarkXML xml)
        {
            // A node is taken from its old parent first, so one that is already a child moves to
            // the end instead of being listed twice.
            if(xml.Parent != null){
                xml.Parent.RemoveChild(xml);
            }

            _children.Add(xml);
            xml.Parent = this;
        }

        public void AddChildAt(int index, DarkXML xml)
        {
            // Removal happens before Insert, so index counts positions without this node. With
            // children [a,b,c], AddChildAt(2, a) gives [b,c,a]. Insert throws if index exceeds the
            // count. A node under another parent is taken from it first.
            if(xml.Parent != null){
                xml.Parent.RemoveChild(xml);
            }

            _children.Insert(index, xml);
            xml.Parent = this;
        }

        /// <summary>
        /// Removing a node that is not a child does nothing and leaves its Parent as it was.
        /// </summary>
        public void RemoveChild(DarkXML xml)
        {
            if(_children.Contains(xml)){
                _children.Remove(xml);
                xml.Parent = null;
            }
        }

        /// <summary>
        /// Out-of-range indexes are ignored instead of throwing.
        /// </summary>
        public void RemoveChildAt(int index)
        {
            if(index < 0 || index >= _children.Count)
            {
                return;
            }

            DarkXML child = GetChildAt(index);
            _children.RemoveAt(index);
            child.Parent = null;
        }

        /// <summary>
        /// Parents are cleared before Clear so the detached nodes no longer point here.
        /// </summary>
        public void RemoveChildren()
        {
            for (int i = 0; i < _children.Count; i++) {
                _children [i].Parent = null;
            }

            _children.Clear ();
        }

        /// <summary>
        /// Out-of-range index gives null rather than throwing.
        /// </summary>
        public DarkXML GetChildAt(int index)
        {
            if (index < 0 || index >= _children.Count) {
                return null;
            }

            return _children [index];
        }

        public DarkXML GetChild(string name) {
            return GetChild (name, 0);
        }

        /// <summary>
        /// index counts only children with this name, from zero: for children [a,b,a],
        /// GetChild("a", 1) returns the third child, and a negative index matches none and gives
        /// null.
        /// </summary>
        public DarkXML GetChild(string name, int index)
        {
            int foundInstances = 0;
            for (int i = 0; i < _children.Count; i++) {
                DarkXML child = _children [i];
                if (child.Name == name) {
                    if(foundInstances == index){
                        return child;
                    }

                    foundInstances++;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a new list in child order; changing it leaves this node untouched.
        /// </summary>
        public List<DarkXML> GetChildren(string name)
        {
            List<DarkXML> children = new List<DarkXML> ();
            for (int i = 0; i < _children.Count; i++) {
                DarkXML child = _children [i];
                if (child.Name == name) {
                    children.Add (child);
                }
            }

            return children;
        }

        public int NumChildren { get { return _children.Count; } }

        // Output
        public override string ToString(){
            return ToXMLString();
        }

        public string ToXMLString()
        {
            return ToXMLString (0);
        }

        /// <summary>
        /// Each level indents three more spaces. _text is written only for leaves, so a node with
        /// children never outputs it. &lt;xml&gt;&lt;a&gt;&lt;b/&gt;&lt;/a&gt;&lt;/xml&gt; gives
        /// the lines &lt;xml&gt;, three-space &lt;a&gt;, six-space &lt;b/&gt;, three-space
        /// &lt;/a&gt; and &lt;/xml&gt;, joined by newlines.
        /// </summary>
        private string ToXMLString(int indent)
        {
            string result = GetIndent(indent);

            result += "<" + Name; // Tag
            foreach(string key in _attributes.Keys)
            {
                // Values are escaped here because parsing stored them unescaped; _text is written
                // raw because it already holds markup as read.
                result += " " + key + "=\"" + SecurityElement.Escape(_attributes[key]) + "\""; // Key Value
            }

            if (IsLeaf ()) {

                // Null or empty text gives a self-closing tag, so <a></a> comes back as <a/>.
                if (_text != null && _text != string.Empty) {
                    result += ">" + _text + "</" + Name + ">";
                } else { //otherwise just end tag
                    result += "/>"; // Ending Slash
                }
            } else {
                result += ">\n";
                //Recurse children
                for (int i = 0; i < NumChildren; i++) {
                    DarkXML child = _children [i];
                    result += child.ToXMLString (indent + 1);
                    result += "\n";
                }

                result += GetIndent (indent) + "</" + Name + ">";
            }

            return result;
        }

        private string GetIndent(int indent){
            string result = string.Empty;
            for (int i = 0; i < indent; i++) {
                result += "   ";
            }

            return result;
        }

        /// <summary>
        /// Writes only the tag and attributes, self-closing even when the node has children or
        /// text; GetAttribute&lt;T&gt; uses it to name the node in errors.
        /// </summary>
        public string ToOutterXMLString()
        {
            string result = string.Empty;

            // Start Tag, Key Values, Ending Slash
            result = "<" + Name;
            foreach(string key in _attributes.Keys)
            {
                result += " " + key + "=\"" + SecurityElement.Escape(_attributes[key]) + "\"";
            }
            result += "/>";

            return result;
        }

        /// <summary>
        /// Joins children with newlines, each serialized from indent zero, and ignores _text; the
        /// Text getter uses this when no raw text is stored.
        /// </summary>
        public string ToInnerXMLString()
        {

            string result = string.Empty;

            for (int i = 0; i < NumChildren; i++) {
                if (i > 0) {
                    result += "\n";
                }
                DarkXML child = _children [i];
                result += child.ToXMLString ();
            }

            return result;
        }

        private void ParseOutterXML(string data)
        {
            StringReader sr = new StringReader(data);
            using (XmlReader reader = XmlReader.Create(sr)) {
                // Skips a declaration, comments and whitespace, so the reader stands on the element.
                reader.MoveToContent();

                if(reader.HasAttributes)
                {
                    for(int i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);
                        string key = reader.Name;
                        // Keys use the qualified attribute name, and namespace declarations are
                        // read as attributes too.
                        _attributes[key] = reader.Value;
                    }
                    // Returns from the last attribute to the element so the Name read below gives
                    // the element's name, not an attribute's.
                    reader.MoveToElement();
                }
                Name = reader.Name;


                // ReadInnerXml returns the content as raw markup with entities still escaped, or
                // an empty string for <x/>.
                ParseInnerXML (reader.ReadInnerXml ());
            }
        }




        /// <summary>
        /// Builds children from a markup fragment or stores the fragment as text. It stops at the
        /// first node that is not an element, so for "hi&lt;b/&gt;" no child is built and _text
        /// becomes "hi&lt;b/&gt;".
        /// </summary>
        protected void ParseInnerXML(string node)
        {
            // Wrapping in one root element lets a fragment with several top-level elements, or
            // with bare text, be read as a document.
            string nonfrag = "<root>" + node + "</root>";
            StringReader sr = new StringReader(nonfrag);
            using (XmlReader reader = XmlReader.Create(sr)) {
                reader.MoveToContent ();

                if (reader.IsEmptyElement) {
                    reader.Read ();
                    return;
                }

                // Moves from the wrapper's start tag onto its first content node.
                reader.Read ();

                while (!reader.EOF) {
                    // IsStartElement skips whitespace and comments before testing, so indentation
                    // between children is not taken as text.
                    if (reader.IsStartElement ()) {
                        try {
                            // ReadOuterXml returns the child's markup and leaves the reader after
                            // it, which is what advances the loop.
                            string childXml = reader.ReadOuterXml ();


                            //Create child xml and add it to the child list
                            DarkXML child = new
                                DarkXML (childXml, FilePath);

                            // Each child is parsed recursively by its constructor, inherits
                            // FilePath and gets this node as Parent.
                            this.AddChild (child);
                        } catch {
                            // If reading or building a child throws, the exception is swallowed
                            // and the whole fragment is kept as raw text; children added before
                            // the failure stay.
                            if (node != string.Empty) {
                                _text = node;
                            }
                        }
                    } else {
                        //fallback for manual xml with no children
                        if (node != string.Empty && IsLeaf()) {
                            // Reached at the wrapper's end tag after the last child as well as on
                            // text; only content that built no children is stored raw in _text.
                            _text = node;
                        } 
                        reader.Read ();
                        break;
                    }
                }
            }
        }
    }
}
