/*
 * Chooses which WPF DataTemplate presents an input parameter, by matching the Name of the item's
 * ComponentType against fixed strings and loading the template resource with that key from the
 * container. Several names share one template: the number, integer and string parameters all use
 * "TextBox_Selector", and any name not listed falls back to that template too. The value-list case
 * is different, because there the template depends on the item's runtime class and not on the name
 * alone.
 */
using FenvaTo.Core;
using FenvaTo.Core.Base;
using System.Windows;
using System.Windows.Controls;

namespace XPanel.Selector
{
    class GHInputParamTemplateSelector : DataTemplateSelector
    {

        /// <summary>
        /// WPF calls this for each item it presents. It returns null when the container is not a
        /// FrameworkElement or the item is not an HDParamBase.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            DataTemplate dataTemplate = null;

            if (element is not null && item is not null && item is HDParamBase)
            {
                HDParamBase hDGhInputParam = item as HDParamBase;

                // Matching is ordinal and case-sensitive, so "param_number" would miss the first
                // case and take the default text box template.
                switch (hDGhInputParam.ComponentType.Name)
                {
                    case "Param_Number":
                    case "Param_Integer":
                    case "Param_String":
                        // FindResource searches the element's resource chain and then the
                        // application resources, and throws if the key is not found. The cast
                        // yields null if the resource is not a DataTemplate.
                        dataTemplate = element.FindResource("TextBox_Selector") as DataTemplate;
                        break;

                    case "GH_NumberSlider":
                        dataTemplate = element.FindResource("Slider_Selector") as DataTemplate;
                        break;

                    case "Param_Time":
                        dataTemplate = element.FindResource("DateTime_Selector") as DataTemplate;
                        break;

                    case "Param_Colour":
                    case "GH_ColourSwatch":
                        dataTemplate = element.FindResource("Color_Selector") as DataTemplate;
                        break;

                    case "GH_BooleanToggle":
                    case "Param_Boolean":
                        dataTemplate = element.FindResource("Toggle_Selector") as DataTemplate;
                        break;

                    case "GH_GradientControl":
                        dataTemplate = element.FindResource("Gradient_Selector") as DataTemplate;
                        break;

                    case "GH_Panel":
                        dataTemplate = element.FindResource("TextPanel_Selector") as DataTemplate;
                        break;

                    case "GH_ValueList":
                        // One component name covers two item classes. An HDValueListParam gets the
                        // dropdown template, otherwise an HDCheckListParam gets the check list,
                        // and an item that is neither leaves the template null.
                        HDValueListParam hdValueListParam = item as HDValueListParam;

                        if (hdValueListParam != null)
                        {
                            dataTemplate = element.FindResource("DropdownList_Selector") as DataTemplate;
                            break;
                        }

                        HDCheckListParam hDCheckListParam = item as HDCheckListParam;
                        if (hDCheckListParam != null)
                        {
                            dataTemplate = element.FindResource("CheckList_Selector") as DataTemplate;
                            break;
                        }

                        break;

                    case "Param_FilePath":
                        dataTemplate = element.FindResource("FilePath_Selector") as DataTemplate;
                        break;

                    case "GH_Group":
                        dataTemplate = element.FindResource("Group_Selector") as DataTemplate;
                        break;

                    case "GH_ButtonObject":
                        dataTemplate = element.FindResource("ButtonObject_Selector") as DataTemplate;
                        break;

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
                        dataTemplate = element.FindResource("GeometryBase_Selector") as DataTemplate;
                        break;

                    // Component names not listed above are shown with the text box template.
                    default:
                        dataTemplate = element.FindResource("TextBox_Selector") as DataTemplate;
                        break;
                }
            }
            return dataTemplate;
        }
    }
}
