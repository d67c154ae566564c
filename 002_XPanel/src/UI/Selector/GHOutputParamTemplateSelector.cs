/*
 * Picks the WPF data template for an output parameter from the lowercased name of its Grasshopper
 * component type. Geometry and preview component types use the normal output template, vector
 * display components use the vector template, and every other type, or a type with no match, shows
 * the text panel template. Items that are not OutputParam get no template.
 */
namespace XPanel.UI.Selector
{

    using FenvaTo;
    using FenvaTo.Core;

    using System.Windows;
    using System.Windows.Controls;

    class GHOutputParamTemplateSelector: DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            if (!(container is FrameworkElement element))
                return null;

            if (item != null && item is OutputParam) {
                // The name is lowercased before matching, so every case label must be written in
                // lowercase to match.
                switch ((item as OutputParam).ComponentType.Name.ToLower()) {

               
                    case "param_point":
                    case "param_mesh":
                    case "param_box":
                    case "param_brep":
                    case "param_curve":
                    case "param_rectangle":
                    case "param_surface":
                    case "param_arc":
                    case "param_circle":
                    case "param_vector":
                    case "param_line":
                    case "param_geometry":
                    case "gh_custompreviewcomponent":
                    case "gh_texttag3dcomponent":
                    case "gh_texttagcomponent":
                        return element.FindResource("OutputNormal_Selector") as DataTemplate;

                    case "component_vectordisplay":
                    case "component_vectordisplay2":
                        return element.FindResource("OutputVector_Selector") as DataTemplate;


                    case "GH_Panel":
                        return element.FindResource("OutputTextPanel_Selector") as DataTemplate;
                    
                        
                }
                // Any output type not matched above is shown as text.
                return element.FindResource("OutputTextPanel_Selector") as DataTemplate;
            }
            return null;
        }
    }
}
