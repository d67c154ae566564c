/*
 * Holds two editable lists of type-name strings, one for accepted inputs and one for accepted
 * outputs, each exposed through a get/set property. The lists start filled with fixed names, and
 * Default hands out a freshly built instance with those starting lists.
 */
using System.Collections.Generic;

namespace FenvaTo
{
    /// <summary>
    /// Configuration class for the graph parser
    /// </summary>
    public class GHParserConfig
    {
        /// <summary>
        /// The getter returns this list instance itself, so edits made through AcceptInputs change
        /// this config's list directly.
        /// </summary>
        private List<string> _acceptInput = new List<string>
        {
            "Param_Arc",
            "Param_Box",
            "Param_Circle",
            "Param_Colour",
            "Param_Curve",
            "Param_FilePath",
            "Param_Geometry",
            "Param_Guid",
            "Param_Integer",
            "Param_Line",
            "Param_Time",
            "Param_Mesh",
            "Param_Brep",
            "Param_Boolean",
            "GH_ButtonObject",
            "Param_Number",
            "Param_Interval",
            "Param_Point",
            "Param_Plane",
            "Param_Rectangle",
            "Param_String",
            "Param_Surface",
            "Param_Vector",
            "GH_ValueList",
            "GH_NumberSlider",
            "GH_Panel",
            "GH_GradientControl",
            "GH_ColourSwatch",
            "GH_BooleanToggle",
            "Simulation",
            "LibraryParam",
            "Param_Geometry"
        };
        public List<string> AcceptInputs
        {
            get => _acceptInput;
            // Replaces the whole list reference without any check, so a null value is stored as
            // given.
            set => _acceptInput = value;
        }
        /// <summary>
        /// Some names, such as GH_Panel and Param_Curve, also appear in the input list.
        /// </summary>
        private List<string> _acceptOutputTypes = new List<string>
        {
            "Param_Curve",
            "Param_Mesh",
            "Param_Brep",
            "Param_Point",
            "Param_Number",
            "Param_String",
            "Param_Box",
            "Param_Surface",
            "Param_Geometry",
            "Param_Circle",
            "Param_Line",
            "Param_Rectangle",
            "Param_Arc",
            "GH_CustomPreviewComponent",
            "GH_TextTag3DComponent",
            "GH_Panel",
            "RobotSystemParameter"
        };
        public List<string> AcceptOutput
        {
            get => _acceptOutputTypes;
            set => _acceptOutputTypes = value;
        }
        /// <summary>
        /// Each access builds a new instance, so changes made to one Default result never carry
        /// into the next.
        /// </summary>
        public static GHParserConfig Default => new GHParserConfig();
    }
}
