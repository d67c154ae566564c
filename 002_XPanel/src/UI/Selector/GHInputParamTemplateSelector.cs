/*
 * Picks the WPF data template for an input parameter row from the name of its Grasshopper
 * component type. Items that are not HDParamBase, or containers that are not FrameworkElement, get
 * no template. Each matching name maps to a resource key looked up from the container, so the keys
 * must be reachable from it. FindResource throws when a key is missing. Any type name not listed
 * falls back to the text box template. Value lists are further split by the item's own subclass.
 */
namespace XPanel.UI.Selector
{
    using Grasshopper.Kernel.Types;
    using FenvaTo.Component;
    using System.Windows;
    using System.Windows.Controls;

    class GHInputParamTemplateSelector: DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item,DependencyObject container)
        {
            if (!(container is FrameworkElement element))
                return null;

            if (item != null && item is HDParamBase)
            {
                // The match uses the exact, case-sensitive short type name, so a renamed or
                // derived type goes to the fallback text box template.
                switch ((item as HDParamBase).ComponentType.Name)
                {

                    case "Param_Number":
                    case "Param_Integer":
                    case "Param_String":
                        return element.FindResource("TextBox_Selector") as DataTemplate;
                    case "GH_NumberSlider":
                        return element.FindResource("Slider_Selector") as DataTemplate;

                    case "Param_Time":
                        return element.FindResource("DateTime_Selector") as DataTemplate;
                    case "Param_Colour":
                    case "GH_ColourSwatch":
                        return element.FindResource("Color_Selector") as DataTemplate;

                    case "GH_BooleanToggle":
                        return element.FindResource("Toggle_Selector") as DataTemplate;

                    case "GH_GradientControl":
                        return element.FindResource("Gradient_Selector") as DataTemplate;

                    case "GH_Panel":
                        return element.FindResource("TextPanel_Selector") as DataTemplate;

                    case "GH_ValueList":
                        // A value list item shows a dropdown or a checklist depending on its
                        // runtime class. Any other class gets no template, which is different from
                        // the text box fallback used for unknown types.
                        if (item is HDValueListParam)
                        {
                            return element.FindResource("DropdownList_Selector") as DataTemplate;
                        }
                        else if (item is HDCheckListParam)
                        {
                            return element.FindResource("CheckList_Selector") as DataTemplate;
                        }
                        return null;

                    case "Param_FilePath":
                        return element.FindResource("FilePath_Selector") as DataTemplate;

                    case "Param_Point":
                    case "Param_Mesh":
                    case "Param_Box":
                    case "Param_Brep":
                    case "Param_Curve":
                    case "Param_Rectangle":
                    case "Param_Guid":
                    case "Param_Surface":
                    case "Param_Arc":
                    case "Param_Circle":
                    case "Param_Vector":
                    case "Param_Line":
                    case "Param_Geometry":
                        // All picked-geometry parameter types share one template; the panel fills
                        // them through the Rhino selection handlers.
                        return element.FindResource("GeometryBase_Selector") as DataTemplate;
                }
                return element.FindResource("TextBox_Selector") as DataTemplate;
            }

            return null;
        }
    }
}
