/*
 * Runs a sequence of checks on DarkXML when Unity calls Start on this component, logging an error
 * for each check that returns false. Each check builds a small tree from a string literal or from
 * test.xml, applies one operation and compares names, texts, attributes or references with
 * expected values. The checks share no in-memory state, but the load, save and path checks all use
 * the same file relative to the working directory, and TestSave rewrites it. An exception in any
 * check ends Start, so later checks don't run and the completion message isn't logged.
 */
using UnityEngine;
using System.Xml.Schema;

namespace MelleVia.DarkXML
{
    public class DarkXMLUnitTests : MonoBehaviour
    {
        void Start()
        {
            Debug.Log("Starting DarkXML Unit Tests");

            if (!TestText())
            {
                Debug.LogError("TestText Failed!");
            }
            if (!TestWriteText())
            {
                Debug.LogError("TestWriteText Failed!");
            }

            if(!TestName())
            {
                Debug.LogError("TestName Failed!");
            }
            if(!TestSetName())
            {
                Debug.LogError("TestSetName Failed!");
            }

            if (!TestGetAttribute())
            {
                Debug.LogError("TestGetAttribute Failed!");
            }
            if(!TestSetAttribute())
            {
                Debug.LogError("TestSetAttribute Failed!");
            }

            if(!TestNumChildren())
            {
                Debug.LogError("TestNumChildren Failed!");
            }
            if(!TestIsLeaf())
            {
                Debug.LogError("TestIsLeaf Failed!");
            }
            if (!TestAddChild())
            {
                Debug.LogError("TestAddChild Failed!");
            }
            if (!TestAddChildAt())
            {
                Debug.LogError("TestAddChildAt Failed!");
            }
            if(!TestRemoveChild())
            {
                Debug.LogError("TestRemoveChild Failed!");
            }
            if(!TestRemoveChildAt())
            {
                Debug.LogError("TestRemoveChildAt Failed!");
            }
            if(!TestGetChild())
            {
                Debug.LogError("TestGetChild Failed!");
            }
            if(!TestGetChildren())
            {
                Debug.LogError("TestGetChildren Failed!");
            }
            if(!TestGetChildAt())
            {
                Debug.LogError("TestGetChildAt Failed!");
            }
            if (!TestToXMLString())
            {
                Debug.LogError("TestToXMLString Failed!");
            }
            if(!TestToOutterXMLString())
            {
                Debug.LogError("TestToOutterXMLString Failed!");
            }
            if(!TestToInnerXMLString())
            {
                Debug.LogError("TestToInnerXMLString Failed!");
            }

            if (!TestParent())
            {
                Debug.LogError("TestParent Failed!");
            }

            if (!TestLoad())
            {
                Debug.LogError("TestLoad Failed!");
            }
            if (!TestSave())
            {
                Debug.LogError("TestSave Failed!");
            }

            if(!TestAttribute())
            {
                Debug.LogError("TestAttribute Failed!");
            }

            if (!TestFilePath())
            {
                Debug.LogError("TestFilePath Failed!");
            }
            if (!TestNestedFilePath())
            {
                Debug.LogError("TestNestedFilePath Failed!");
            }

            if (!TestHasAttribute())
            {
                Debug.LogError("TestHasAttribute Failed!");
            }
            if (!TestHasAttributeInChildren())
            {
                Debug.LogError("TestHasAttributeInChildren Failed!");
            }

            if (!TestAttributeEquals())
            {
                Debug.LogError("TestAttributeEquals Failed!");
            }
            if (!TestAttributeEqualsInChildren())
            {
                Debug.LogError("TestAttributeEqualsInChildren Failed!");
            }

            if (!TestNameEquals())
            {
                Debug.LogError("TestNameEquals Failed!");
            }
            if (!TestNameEqualsInChildren())
            {
                Debug.LogError("TestNameEqualsInChildren Failed!");
            }

            if (!TestFindChild())
            {
                Debug.LogError("TestFindChild Failed!");
            }
            if (!TestFindChildInChildren())
            {
                Debug.LogError("TestFindChildInChildren Failed!");
            }

            if (!TestFindChildren())
            {
                Debug.LogError("TestFindChildren Failed!");
            }
            if (!TestFindChildrenInChildren())
            {
                Debug.LogError("TestFindChildrenInChildren Failed!");
            }

            if (!TestFindDeepChild())
            {
                Debug.LogError("TestFindDeepChild Failed!");
            }
            if (!TestFindDeepChildInChildren())
            {
                Debug.LogError("TestFindDeepChildInChildren Failed!");
            }

            if (!TestFindParent())
            {
                Debug.LogError("TestFindParent Failed!");
            }

            Debug.Log("Completed DarkXML Unit Tests");
        }

        /// <summary>
        /// a keeps no raw text because parsing built its child c, so a's Text is rebuilt from c as
        /// "&lt;c&gt;moo&lt;/c&gt;"; c has no children, so it stores "moo" directly.
        /// </summary>
        bool TestText()
        {
            DarkXML xml = new DarkXML("<xml><a><c>moo</c></a></xml>");

            return 
                xml.GetChildAt(0).Text == "<c>moo</c>" &&
                xml.GetChildAt(0).GetChildAt(0).Text == "moo";
        }

        /// <summary>
        /// Assigning Text drops a's child c and parses the new markup, so a gets a single child d
        /// whose stored text is "cow".
        /// </summary>
        bool TestWriteText()
        {
            DarkXML xml = new DarkXML("<xml><a><c>moo</c></a></xml>");

            xml.GetChildAt(0).Text = "<d>cow</d>";

            return 
                xml.GetChildAt(0).Text == "<d>cow</d>" &&
                xml.GetChildAt(0).GetChildAt(0).Text == "cow";
        }

        bool TestName()
        {
            DarkXML xml = new DarkXML("<xml><a><c>moo</c></a></xml>");

            return xml.GetChildAt(0).Name == "a";
        }

        /// <summary>
        /// Renaming a changes only its tag; its child c and c's text stay as parsed.
        /// </summary>
        bool TestSetName()
        {
            DarkXML xml = new DarkXML("<xml><a><c>moo</c></a></xml>");

            xml.GetChildAt(0).Name = "d";

            return 
                xml.GetChildAt(0).Name == "d" && 
                xml.GetChildAt(0).GetChildAt(0).Text == "moo";
        }

        /// <summary>
        /// "10.5" is converted with the current culture, so this expects '.' as the decimal
        /// separator.
        /// </summary>
        bool TestGetAttribute()
        {
            DarkXML xml = new DarkXML("<xml><a id='10.5'><c>moo</c></a></xml>");

            return xml.GetChildAt(0).GetAttribute<float>("id") == 10.5f;
        }

        /// <summary>
        /// SetAttribute(bool) replaces "10.5" with "True", which GetAttribute&lt;bool&gt; converts
        /// back to true.
        /// </summary>
        bool TestSetAttribute()
        {
            bool val = true;
            DarkXML xml = new DarkXML("<xml><a id='10.5'><c>moo</c></a></xml>");

            xml.GetChildAt(0).SetAttribute("id", true);

            return xml.GetChildAt(0).GetAttribute<bool>("id") == val;
        }

        /// <summary>
        /// NumChildren counts direct children only: the root has a and b, and the b added under a
        /// counts only for a.
        /// </summary>
        bool TestNumChildren()
        {
            DarkXML xml = new DarkXML("<xml/>");

            xml.AddChild(new DarkXML("<a/>"));
            xml.AddChild(new DarkXML("<b/>"));
            xml.GetChildAt(0).AddChild(new DarkXML("<b/>"));

            return xml.NumChildren == 2 && xml.GetChildAt(0).NumChildren == 1;
        }

        /// <summary>
        /// Only nodes with children are non-leaves: the root and a are not leaves, while the nested
        /// b and the root's b are.
        /// </summary>
        bool TestIsLeaf()
        {
            DarkXML xml = new DarkXML("<xml/>");

            xml.AddChild(new DarkXML("<a/>"));
            xml.AddChild(new DarkXML("<b/>"));
            xml.GetChildAt(0).AddChild(new DarkXML("<b/>"));

            return !xml.IsLeaf() && !xml.GetChildAt(0).IsLeaf() && xml.GetChildAt(0).GetChildAt(0).IsLeaf() && xml.GetChildAt(1).IsLeaf();
        }

        bool TestAddChild()
        {
            DarkXML xml = new DarkXML("<xml/>");

            xml.AddChild(new DarkXML("<a/>"));
            xml.AddChild(new DarkXML("<b/>"));

            return xml.GetChildAt(0).Name == "a" && xml.GetChildAt(1).Name == "b";
        }

        /// <summary>
        /// Inserting at 0 shifts a from index 0 to index 1.
        /// </summary>
        bool TestAddChildAt()
        {
            DarkXML xml = new DarkXML("<xml/>");

            xml.AddChild(new DarkXML("<a/>"));
            xml.AddChildAt(0, new DarkXML("<b/>"));

            return xml.GetChildAt(1).Name == "a" && xml.GetChildAt(0).Name == "b";
        }

        /// <summary>
        /// GetChild("a") returns the first child named a, and removing it shifts b to index 0.
        /// </summary>
        bool TestRemoveChild()
        {
            DarkXML xml = new DarkXML("<xml/>");

            xml.AddChild(new DarkXML("<a/>"));
            xml.AddChild(new DarkXML("<b/>"));
            xml.RemoveChild(xml.GetChild("a"));

            return xml.GetChildAt(0).Name == "b";
        }

        /// <summary>
        /// After AddChildAt the order is [b, a]; RemoveChildAt(0) drops b and leaves a at 0.
        /// </summary>
        bool TestRemoveChildAt()
        {
            DarkXML xml = new DarkXML("<xml/>");

            xml.AddChild(new DarkXML("<a/>"));
            xml.AddChildAt(0, new DarkXML("<b/>"));
            xml.RemoveChildAt(0);

            return xml.GetChildAt(0).Name == "a";
        }

        /// <summary>
        /// Two children are named a; GetChild returns the first, though only its name is compared
        /// here.
        /// </summary>
        bool TestGetChild()
        {
            DarkXML xml = new DarkXML("<xml><a><c>moo</c></a><a/></xml>");

            return xml.GetChild("a").Name == "a";
        }

        /// <summary>
        /// GetChildren keeps document order, so the a holding c with id moo comes before the a
        /// holding d with id baa.
        /// </summary>
        bool TestGetChildren()
        {
            DarkXML xml = new DarkXML("<xml><a><c id='moo'/></a><a><d id='baa'/></a></xml>");

            return 
                xml.GetChildren("a")[0].GetChildAt(0).GetAttribute<string>("id") == "moo" &&
                xml.GetChildren("a")[1].GetChildAt(0).GetAttribute<string>("id") == "baa";
        }

        /// <summary>
        /// Compares references: the child at index 0 is the same instance GetChild finds by name.
        /// </summary>
        bool TestGetChildAt()
        {
            DarkXML xml = new DarkXML("<xml><a><c>moo</c></a></xml>");

            return xml.GetChildAt(0) == xml.GetChild("a");
        }

        /// <summary>
        /// Each nesting level adds three spaces, and a tag with children gets its closing tag on
        /// its own line.
        /// </summary>
        bool TestToXMLString()
        {
            DarkXML xml = new DarkXML("<xml><a><b/></a></xml>");
            return xml.ToXMLString() == "<xml>\n   <a>\n      <b/>\n   </a>\n</xml>";
        }

        /// <summary>
        /// The outer form is self-closing and leaves out the children.
        /// </summary>
        bool TestToOutterXMLString()
        {
            DarkXML xml = new DarkXML("<xml><a><b/></a></xml>");
            return xml.ToOutterXMLString() == "<xml/>";
        }

        /// <summary>
        /// a is serialized from indent zero, so its child b gets three spaces, not six.
        /// </summary>
        bool TestToInnerXMLString()
        {
            DarkXML xml = new DarkXML("<xml><a><b/></a></xml>");
            return xml.ToInnerXMLString() == "<a>\n   <b/>\n</a>";
        }

        bool TestAttribute()
        {
            DarkXML xml = new DarkXML("<xml><a id='moo'><b/></a></xml>");

            return xml.GetChildAt(0).GetAttribute<string>("id") == "moo";
        }

        /// <summary>
        /// Parsing links each child to its parent as it is added.
        /// </summary>
        bool TestParent()
        {
            DarkXML xml = new DarkXML("<xml><a><b/></a></xml>");
            return xml.GetChildAt(0).GetChildAt(0).Parent == xml.GetChildAt(0);
        }

        /// <summary>
        /// Expects test.xml, read relative to the working directory, to have an element named node
        /// as its first child.
        /// </summary>
        bool TestLoad()
        {
            DarkXML xml = DarkXML.Load("Assets/MelleVia/DarkXML/Unit Tests/test.xml");

            return xml.GetChildAt(0).Name == "node";
        }

        /// <summary>
        /// Two separate loads: xml1 is renamed and saved, the file is reloaded to see the change,
        /// and the untouched xml is then saved back, so the file ends with the first load's content
        /// in ToXMLString form.
        /// </summary>
        bool TestSave()
        {
            DarkXML xml = DarkXML.Load("Assets/MelleVia/DarkXML/Unit Tests/test.xml");
            DarkXML xml1 = DarkXML.Load("Assets/MelleVia/DarkXML/Unit Tests/test.xml");

            xml1.GetChildAt (0).Name = "fake";

            DarkXML.Save("Assets/MelleVia/DarkXML/Unit Tests/test.xml", xml1);

            DarkXML fake = DarkXML.Load("Assets/MelleVia/DarkXML/Unit Tests/test.xml");

            DarkXML.Save("Assets/MelleVia/DarkXML/Unit Tests/test.xml", xml);

            return fake.GetChildAt(0).Name == "fake";
        }

        /// <summary>
        /// Load stores the path exactly as passed, without making it absolute.
        /// </summary>
        bool TestFilePath()
        {
            DarkXML xml = DarkXML.Load("Assets/MelleVia/DarkXML/Unit Tests/test.xml");

            return xml.FilePath == "Assets/MelleVia/DarkXML/Unit Tests/test.xml";
        }

        /// <summary>
        /// Children built during loading inherit the root's path through the private constructor.
        /// </summary>
        bool TestNestedFilePath()
        {
            DarkXML xml = DarkXML.Load("Assets/MelleVia/DarkXML/Unit Tests/test.xml");

            return xml.GetChildAt(0).FilePath == "Assets/MelleVia/DarkXML/Unit Tests/test.xml";
        }

        /// <summary>
        /// The attribute on a is not seen from its child b, because the one-argument overload
        /// checks only the node itself.
        /// </summary>
        bool TestHasAttribute()
        {
            DarkXML xml = new DarkXML("<xml><a id='moo'><b/></a></xml>");

            return xml.GetChildAt(0).HasAttribute("id") && !xml.GetChildAt(0).GetChildAt(0).HasAttribute("id");
        }

        /// <summary>
        /// The root has no id of its own; true comes from its child a, and ida appears nowhere in
        /// the tree.
        /// </summary>
        bool TestHasAttributeInChildren()
        {
            DarkXML xml = new DarkXML("<xml><a id='moo'><b/></a></xml>");

            return xml.HasAttribute("id", true) && !xml.HasAttribute("ida", true);
        }

        /// <summary>
        /// Values must match exactly, so "mooa" does not equal "moo".
        /// </summary>
        bool TestAttributeEquals()
        {
            DarkXML xml = new DarkXML("<xml><a id='moo'><b/></a></xml>");

            return xml.GetChildAt(0).AttributeEquals("id", "moo") && !xml.GetChildAt(0).AttributeEquals("id", "mooa");
        }

        bool TestAttributeEqualsInChildren()
        {
            DarkXML xml = new DarkXML("<xml><a id='moo'><b/></a></xml>");

            return xml.AttributeEquals("id", "moo", true) && !xml.AttributeEquals("id", "mooa", true);
        }

        bool TestNameEquals()
        {
            DarkXML xml = new DarkXML("<xml><a id='moo'><b/></a></xml>");

            return xml.GetChildAt(0).NameEquals("a") && !xml.GetChildAt(0).NameEquals("b");
        }

        /// <summary>
        /// The root is named xml, so true comes from its child a; c appears nowhere in the tree.
        /// </summary>
        bool TestNameEqualsInChildren()
        {
            DarkXML xml = new DarkXML("<xml><a><b/></a></xml>");

            return xml.NameEquals("a", true) && !xml.NameEquals("c", true);
        }

        bool TestFindChild()
        {
            DarkXML xml = new DarkXML("<xml><a><b/></a></xml>");

            return xml.FindChild(x => x.NameEquals("a")) == xml.GetChildAt(0);
        }

        /// <summary>
        /// FindChild still looks only at direct children, but the predicate is true for a because
        /// a's child is b, so a is returned.
        /// </summary>
        bool TestFindChildInChildren()
        {
            DarkXML xml = new DarkXML("<xml><a><b/></a></xml>");

            return xml.FindChild(x => x.NameEquals("b", true)) == xml.GetChildAt(0);
        }

        /// <summary>
        /// The direct children a and c both match; b also has id moo, but FindChildren does not
        /// look below direct children.
        /// </summary>
        bool TestFindChildren()
        {
            DarkXML xml = new DarkXML ("<xml><a id='moo'><b id='moo'/></a><c id='moo'/></xml>");

            return 
                xml.FindChildren(x => x.AttributeEquals("id", "moo")).Contains(xml.GetChildAt(0)) &&
                !xml.FindChildren(x => x.AttributeEquals("id", "moo")).Contains(xml.GetChildAt(0).GetChildAt(0)) &&
                xml.FindChildren(x => x.AttributeEquals("id", "moo")).Contains(xml.GetChildAt(1));
        }

        /// <summary>
        /// a has no id yet matches through its child b, while b itself is excluded because it is
        /// not a direct child.
        /// </summary>
        bool TestFindChildrenInChildren()
        {
            DarkXML xml = new DarkXML ("<xml><a><b id='moo'/></a><c id='moo'/></xml>");

            return 
                xml.FindChildren(x => x.AttributeEquals("id", "moo", true)).Contains(xml.GetChildAt(0)) &&
                xml.FindChildren(x => x.AttributeEquals("id", "moo", true)).Contains(xml.GetChildAt(1)) &&
                !xml.FindChildren(x => x.AttributeEquals("id", "moo", true)).Contains(xml.GetChildAt(0).GetChildAt(0));
        }

        /// <summary>
        /// Pre-order search: a is tested first and fails, then the search descends into a and finds
        /// b.
        /// </summary>
        bool TestFindDeepChild()
        {
            DarkXML xml = new DarkXML("<xml><a id='moo'><b/></a></xml>");

            return xml.FindDeepChild(x => x.NameEquals("b")) == xml.GetChildAt(0).GetChildAt(0);
        }

        /// <summary>
        /// a passes because its subtree holds b, and FindDeepChild returns a match before
        /// descending into it.
        /// </summary>
        bool TestFindDeepChildInChildren()
        {
            DarkXML xml = new DarkXML("<xml><a id='moo'><b/></a></xml>");

            return xml.FindDeepChild(x => x.NameEquals("b", true)) == xml.GetChildAt(0);
        }

        /// <summary>
        /// From b the first ancestor, a, has id moo; from d the chain c, then xml, then no parent
        /// ends in null.
        /// </summary>
        bool TestFindParent()
        {
            DarkXML xml = new DarkXML("<xml><a id='moo'><b/></a><c><d/></c></xml>");

            return xml.GetChildAt(0).GetChildAt(0).FindParent(x => x.AttributeEquals("id", "moo")) == xml.GetChildAt(0) &&
                xml.GetChildAt(1).GetChildAt(0).FindParent(x => x.AttributeEquals("id", "moo")) == null;
        }
    }
}
