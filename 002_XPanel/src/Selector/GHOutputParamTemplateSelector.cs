/*
 * Chooses the WPF DataTemplate for an output parameter from the lower-cased Name of its
 * ComponentType, so matching ignores case. Geometry parameters and preview or text-tag components
 * share "OutputNormal_Selector", and vector display and dimension components share
 * "OutputVector_Selector". Groups reuse the "Group_Selector" key that inputs also use, and panels,
 * strings, numbers and every unlisted name get "OutputTextPanel_Selector".
 */
using FenvaTo.Core;
using FenvaTo.Core.Base;
using System.Windows;
using System.Windows.Controls;

namespace XPanel.Selector
{
    class GHOutputParamTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Returns null unless the container is a FrameworkElement and the item is an OutputParam.
        /// Otherwise the template is looked up from the container, and FindResource throws if the
        /// key cannot be found.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            DataTemplate dataTemplate = null;

            if (element is not null && item is not null && item is OutputParam)
            {
                OutputParam hdOutputParam = item as OutputParam;

                // Every case label is written in lower case to match this converted name, so a
                // label containing capitals would never match.
                switch (hdOutputParam.ComponentType.Name.ToLower())
                {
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
                        dataTemplate = element.FindResource("OutputNormal_Selector") as DataTemplate;
                        break;

                    case "component_vectordisplay":
                    case "component_vectordisplay2":
                    case "component_lineardimension":
                    case "component_aligneddimension":
                    case "component_angulararcdimension":
                    case "component_angularcircledimension":
                    case "component_angularsimpledimension":
                    case "component_linedimension":
                    case "component_markerdimension":
                    case "component_serialdimension":
                    case "component_meshangulardimension":
                    case "aligneddimension":
                        dataTemplate = element.FindResource("OutputVector_Selector") as DataTemplate;
                        break;

                    // These three names resolve to the same template as the default branch, so
                    // removing them would not change the result.
                    case "gh_panel":
                    case "param_string":
                    case "param_number":
                        dataTemplate = element.FindResource("OutputTextPanel_Selector") as DataTemplate;
                        break;

                    case "gh_group":
                        dataTemplate = element.FindResource("Group_Selector") as DataTemplate;
                        break;

                    default:
                        dataTemplate = element.FindResource("OutputTextPanel_Selector") as DataTemplate;
                        break;
                }
            }
            return dataTemplate;
        }
    }
}
