/*
 * Holds two lists of lowercase type names that decide which Grasshopper document objects the
 * parser treats as inputs and which as outputs. The parser lowercases each object's runtime type
 * name and checks it against these lists, so an entry only matches if it is the lowercase class
 * name. A parser uses the shared Default instance unless another config is assigned. The lists can
 * be replaced or edited, so a change made through Default reaches every parser still using it.
 */
using System.Collections.Generic;

namespace FenvaTo.Core
{
    public class GHParserConfig
    {
        public static GHParserConfig Default = new GHParserConfig();

        /// <summary>
        /// Passing this list is only the first gate. An accepted type yields an input only when the
        /// parser's input scan has a branch for that exact type.
        /// </summary>
        private List<string> acceptInputTypes = new List<string>(){
            "param_arc" ,
            "gh_booleantoggle" ,
            "gh_colourswatch" ,
            "param_box" ,
            "param_brep" ,
            "param_circle" ,
            "param_colour" ,
            "param_curve" ,
            "param_filepath" ,
            "param_geometry" ,
            "gh_gradientcontrol" ,
            "param_guid" ,
            "param_integer" ,
            "param_line" ,
            "param_time" ,
            "param_mesh" ,
            "param_number" ,
            "gh_numberslider" ,
            "gh_panel" ,
            "param_point" ,
            "param_rectangle" ,
            "param_string" ,
            "param_surface" ,
            "gh_valuelist" ,
            "param_vector" ,
        };

        public List<string> AcceptInputTypes { get => this.acceptInputTypes; set => this.acceptInputTypes = value; }

        /// <summary>
        /// This list mixes plain parameters with display and dimension components. The parser
        /// treats components and parameters by different rules, so the kind of object behind each
        /// name decides how it is tested.
        /// </summary>
        private List<string> acceptOutputTypes = new List<string>(){
            "param_curve" ,
            "param_mesh" ,
            "param_brep" ,
            "param_point",
            "param_number" ,
            "gh_panel"  ,
            "param_box" ,
            "param_surface" ,
            "param_geometry" ,
            "param_circle" ,
            "param_line" ,
            "param_rectangle" ,
            "param_arc","gh_custompreviewcomponent",
            "gh_texttagcomponent",
            "gh_texttag3dcomponent",
            "component_vectordisplay",
            "component_vectordisplay2",
            "component_lineardimension",
            "component_aligneddimension",
            "component_angulararcdimension",
            "component_angularcircledimension",
            "component_angularsimpledimension",
            "component_linedimension",
            "component_markerdimension",
            "component_serialdimension",
            "component_meshangulardimension",
            "aligneddimension"
        };

        public List<string> AcceptOutputTypes { get => this.acceptOutputTypes; set => this.acceptOutputTypes = value; }
    }
}
