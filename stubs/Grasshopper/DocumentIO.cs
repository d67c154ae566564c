// STAND-IN for the host's Grasshopper SDK: reading a definition file.
//
// Real definitions are the host's binary format and are not read. The stand-in reads its own
// plain XML format instead:
//
//   <definition>
//     <object type="GH_NumberSlider" id="GUID" nickname="1&amp;Width" min="0" max="10" decimals="2" value="4" expression="x*2"/>
//     <object type="GH_BooleanToggle" nickname="Flag" value="true"/>
//     <object type="GH_Panel" nickname="Text" text="hello"/>
//     <object type="GH_ValueList" nickname="Pick" mode="DropDown|CheckList">
//       <item name="One" expression="1" selected="true"/> <item name="Two" expression="2"/>
//     </object>
//     <object type="GH_ColourSwatch" colour="#FF0000"/>        (an HTML colour or a colour name)
//     <object type="GH_GradientControl"> <grip t="0" colour="Red"/> <grip t="1" colour="Blue"/> </object>
//     <object type="GH_ButtonObject"/>
//     <object type="Param_Number" nickname="N"> <data>1.5</data> </object>
//     <object type="Param_Point"> <data>1,2,3</data> </object>  (geometry: see ParseGeometry)
//     <object type="Param_Geometry"> <data type="Line">0,0,0 1,0,0</data> </object>
//     <object type="GH_CustomPreviewComponent" id="GUID"> <input id="GUID"/> <input id="GUID"/> </object>
//     <object type="GH_Group" nickname="Size"> <member id="GUID"/> </object>
//     <wire from="GUID" to="GUID"/>
//   </definition>
//
// Every attribute but type is optional; an object without id gets a new one. A component's
// <input>/<output> elements give ids (and nicknames) to its params in order; GH_Component itself
// takes its inputs from them, with the param type in their type attribute. Wires join a source
// (object or component output) to a target (object or component input). Persistent data is read
// into param types by their text; geometry text is points "x,y,z" separated by spaces.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Grasshopper.GUI.Gradient;
using Grasshopper.GUI.MRU;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public class GH_DocumentIO
    {
        public GH_Document Document { get; private set; }

        /// <summary>Reads the file; false, and no document, when it can't be read.</summary>
        public bool Open(string filePath)
        {
            Document = null;
            try
            {
                var root = XDocument.Load(filePath).Root;
                if (root?.Name != "definition") return false;
                Document = Read(root);
                Document.FilePath = filePath;
                Instances.MruServer.Records.Add(new GH_MRU_Entry(filePath));
                return true;
            }
            catch (Exception e) when (e is XmlException || e is FormatException || e is ArgumentException || e is System.IO.IOException || e is InvalidOperationException || e is MissingMethodException)
            {
                Document = null;
                return false;
            }
        }

        static GH_Document Read(XElement root)
        {
            var doc = new GH_Document();
            foreach (var e in root.Elements("object")) doc.AddObject(ReadObject(e));
            foreach (var w in root.Elements("wire"))
            {
                var from = FindParam(doc, (string)w.Attribute("from"));
                var to = FindParam(doc, (string)w.Attribute("to"));
                to.Sources.Add(from);
                from.Recipients.Add(to);
            }
            return doc;
        }

        static IGH_Param FindParam(GH_Document doc, string id) =>
            doc.FindObject(Guid.Parse(id), false) as IGH_Param ?? throw new FormatException($"Wire end {id} is no param");

        static GH_DocumentObject Create(string typeName)
        {
            var type = typeof(GH_Document).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName && typeof(GH_DocumentObject).IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null) throw new FormatException($"Unknown object type {typeName}");
            return (GH_DocumentObject)Activator.CreateInstance(type);
        }

        static void Identify(GH_DocumentObject obj, XElement e)
        {
            if (e.Attribute("id") != null) obj.InstanceGuid = Guid.Parse((string)e.Attribute("id"));
            if (e.Attribute("nickname") != null) obj.NickName = (string)e.Attribute("nickname");
        }

        static Color ReadColour(XElement e, string name) => ColorTranslator.FromHtml((string)e.Attribute(name));

        static GH_DocumentObject ReadObject(XElement e)
        {
            var obj = Create((string)e.Attribute("type"));
            Identify(obj, e);
            switch (obj)
            {
                case GH_NumberSlider slider:
                    slider.Slider.Minimum = (decimal?)e.Attribute("min") ?? 0;
                    slider.Slider.Maximum = (decimal?)e.Attribute("max") ?? 10;
                    slider.Slider.DecimalPlaces = (int?)e.Attribute("decimals") ?? 2;
                    slider.Slider.Value = (decimal?)e.Attribute("value") ?? slider.Slider.Minimum;
                    slider.Expression = (string)e.Attribute("expression");
                    break;
                case GH_BooleanToggle toggle:
                    toggle.Value = (bool?)e.Attribute("value") ?? false;
                    break;
                case GH_Panel panel:
                    panel.UserText = (string)e.Attribute("text") ?? "";
                    break;
                case GH_ValueList list:
                    list.ListMode = (GH_ValueListMode)Enum.Parse(typeof(GH_ValueListMode), (string)e.Attribute("mode") ?? "DropDown");
                    foreach (var i in e.Elements("item"))
                        list.ListItems.Add(new GH_ValueListItem((string)i.Attribute("name"), (string)i.Attribute("expression")) { Selected = (bool?)i.Attribute("selected") ?? false });
                    break;
                case GH_ColourSwatch swatch:
                    if (e.Attribute("colour") != null) swatch.SwatchColour = ReadColour(e, "colour");
                    break;
                case GH_ButtonObject button:
                    button.ButtonDown = (bool?)e.Attribute("down") ?? false;
                    break;
                case GH_GradientControl gradient:
                    if (e.Elements("grip").Any())
                    {
                        gradient.Gradient = new GH_Gradient();
                        foreach (var g in e.Elements("grip"))
                            gradient.Gradient.AddGrip(new GH_Grip((double)g.Attribute("t"), ReadColour(g, "colour")));
                    }
                    break;
                case GH_Group group:
                    group.ObjectIDs.AddRange(e.Elements("member").Select(m => Guid.Parse((string)m.Attribute("id"))));
                    break;
            }
            if (obj is GH_Component component)
            {
                if (component.GetType() == typeof(GH_Component))
                    foreach (var i in e.Elements("input")) component.Params.Input.Add((IGH_Param)Create((string)i.Attribute("type") ?? "Param_Geometry"));
                ReadParams(component.Params.Input, e.Elements("input"));
                ReadParams(component.Params.Output, e.Elements("output"));
            }
            ReadData(obj, e);
            return obj;
        }

        static void ReadParams(List<IGH_Param> ps, IEnumerable<XElement> elements)
        {
            foreach (var (p, x) in ps.Zip(elements, (p, x) => (p, x)))
            {
                Identify((GH_DocumentObject)p, x);
                ReadData(p, x);
            }
        }

        /// <summary>Persistent data from the data elements, each read by the param's item type.</summary>
        static void ReadData(object obj, XElement e)
        {
            var items = e.Elements("data").ToList();
            if (items.Count == 0) return;
            var typeName = obj.GetType().Name;
            var values = items.Select(d =>
            {
                var kind = (string)d.Attribute("type") ?? typeName.Replace("Param_", "");
                var text = d.Value.Trim();
                return kind switch
                {
                    "Colour" => (object)ColorTranslator.FromHtml(text),
                    "Number" or "Integer" or "String" or "Boolean" or "Time" or "FilePath" or "Guid" => text,
                    _ => ParseGeometry(kind, text)
                };
            }).ToList();
            Utility.InvokeMethod(obj, "Script_AddPersistentData", values);
        }

        /// <summary>
        /// Point, Vector, Plane (origin): "x,y,z". Line, Box, Brep, Surface, Rectangle (corners):
        /// "x,y,z x,y,z". Circle: "x,y,z r". Arc: "x,y,z r angle". Curve (polyline), Mesh
        /// (vertices): "x,y,z x,y,z ...".
        /// </summary>
        static object ParseGeometry(string kind, string text)
        {
            var parts = text.Split(new[] { ' ', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            Point3d P(int i)
            {
                var c = parts[i].Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                return new Point3d(c[0], c[1], c[2]);
            }
            double D(int i) => double.Parse(parts[i], CultureInfo.InvariantCulture);
            var all = Enumerable.Range(0, parts.Length);
            switch (kind)
            {
                case "Point": return P(0);
                case "Vector": { var p = P(0); return new Vector3d(p.X, p.Y, p.Z); }
                case "Plane": return new Plane(P(0));
                case "Line": return new Line(P(0), P(1));
                case "Box": return new Box(new BoundingBox(P(0), P(1)));
                case "Brep": case "Surface": return new Box(new BoundingBox(P(0), P(1))).ToBrep();
                case "Rectangle":
                    {
                        Point3d a = P(0), b = P(1);
                        return new PolylineCurve(a, new Point3d(b.X, a.Y, a.Z), b, new Point3d(a.X, b.Y, a.Z), a);
                    }
                case "Circle": return new Circle(P(0), D(1));
                case "Arc": return new Arc(new Circle(P(0), D(1)), D(2));
                case "Curve": return new PolylineCurve(all.Select(P).ToArray());
                case "Mesh": return new Mesh(all.Select(P));
                default: throw new FormatException($"Unknown data type {kind}");
            }
        }

        class PolylineCurve : Curve
        {
            public PolylineCurve(params Point3d[] points) : base(points) { }
        }
    }
}
