/*
 * Holds extension helpers for WPF code. They convert colors between System.Windows.Media and
 * System.Drawing, walk the visual tree and nested collection-view groups, and reformat or check
 * strings. Both walks use yield, so no element is visited until the caller enumerates, and each
 * nested level runs its own iterator. On null or empty input, the string reformatters return the
 * input as it came. The format checks return false instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace JALRINIX.UI.Extension
{
    public static class LANRELIXExtension
    {
        /// <summary>
        /// Media颜色转换为Drawing颜色
        /// </summary>
        /// <param name="color">Media颜色</param>
        /// <returns>Drawing颜色</returns>
        public static System.Drawing.Color ToDrawingColor(this Color color)
        {
            // Copies all four byte channels with alpha first, so transparency survives. No scaling
            // is needed because both color types store channels as bytes.
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
        /// <summary>
        /// Drawing颜色转换为Media颜色
        /// </summary>
        /// <param name="color">Drawing颜色</param>
        /// <returns>Media颜色</returns>
        public static Color ToMediaColor(this System.Drawing.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// 递归查找可视化树中所有指定类型的子元素
        /// </summary>
        public static IEnumerable<T> FindVisualChild<T>(this DependencyObject depObj) where T : DependencyObject
        {
            // Walks depth-first in pre-order: each child is yielded before its descendants, and
            // siblings come in index order. A match at any depth is returned, including matches
            // nested inside other matches.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                if (child is T typedChild)
                {
                    yield return typedChild;
                }
                // Every child is searched, whether or not it matched, so each level of depth adds
                // one nested iterator.
                foreach (T childOfChild in FindVisualChild<T>(child))
                {
                    yield return childOfChild;
                }
            }
        }
        /// <summary>
        /// 递归获取嵌套分组的所有叶子项，兼容绑定类为ReadOnlyObservableCollection<object>的Items属性
        /// </summary>
        /// <param name="group">当前分组</param>
        /// <returns>分组下所有叶子项（数据项）的枚举</returns>
        public static IEnumerable<object> GetAllLeafItems(this CollectionViewGroup group)
        {
            // A null group yields an empty sequence instead of throwing.
            if (group == null)
                yield break;

            // A group's items can be subgroups or data items. Subgroups are flattened in place, so
            // group A holding x and subgroup B holding y yields x, then y.
            foreach (var item in group.Items)
            {
                if (item is CollectionViewGroup subGroup)
                {
                    foreach (var leaf in GetAllLeafItems(subGroup))
                    {
                        yield return leaf;
                    }
                }
                else
                {
                    yield return item;
                }
            }
        }
        /// <summary>
        /// String 相关的扩展方法
        /// </summary>
        //检查字符串是否为空
        public static bool IsNullOrEmpty(this string str) => string.IsNullOrEmpty(str);
        //检查字符串是否为空或只包含空白字符
        public static bool IsNullOrWhiteSpace(this string str) => string.IsNullOrWhiteSpace(str);
        //将字符串转换为首字母大写的格式
        public static string ToTitleCase(this string str)
        {
            if (str.IsNullOrEmpty()) return str;
            var textInfo = CultureInfo.CurrentCulture.TextInfo;
            // The input is lowercased first because TextInfo.ToTitleCase leaves all-uppercase
            // words untouched. So "hELLO WORLD" becomes "Hello World", using the current culture's
            // rules.
            return textInfo.ToTitleCase(str.ToLower());
        }
        //转换为camelCase格式
        public static string ToCamelCase(this string str)
        {
            if (str.IsNullOrEmpty()) return str;

            // Splits on runs of anything that isn't an ASCII letter or digit, so such characters
            // are dropped. For example, "hello_world-foo" becomes "helloWorldFoo". With a leading
            // separator the first element is empty and is skipped, so "_hello world" becomes
            // "HelloWorld".
            var words = Regex.Split(str, @"[^a-zA-Z0-9]+");
            var result = new System.Text.StringBuilder();

            for (int i = 0; i < words.Length; i++)
            {
                var word = words[i];
                if (word.Length > 0)
                {
                    if (i == 0)
                    {
                        result.Append(word.ToLower());
                    }
                    else
                    {
                        result.Append(char.ToUpper(word[0]));
                        if (word.Length > 1)
                            result.Append(word.Substring(1).ToLower());
                    }
                }
            }

            return result.ToString();
        }
        //转换为PascalCase格式
        public static string ToPascalCase(this string str)
        {
            if (str.IsNullOrEmpty()) return str;

            // Each word is capitalized and the rest lowercased, so "XML http_request" becomes
            // "XmlHttpRequest".
            var words = Regex.Split(str, @"[^a-zA-Z0-9]+");
            var result = new System.Text.StringBuilder();

            foreach (var word in words)
            {
                if (word.Length > 0)
                {
                    result.Append(char.ToUpper(word[0]));
                    if (word.Length > 1)
                        result.Append(word.Substring(1).ToLower());
                }
            }

            return result.ToString();
        }
        //提取字符串中的数字
        public static string ExtractNumbers(this string str)
        {
            if (str.IsNullOrEmpty()) return str;
            // Keeps only the ASCII digits, so "a1-b23" gives "123". Text with no digits gives "".
            return Regex.Replace(str, @"[^0-9]", "");
        }
        //检查是否为有效的邮箱格式
        public static bool IsValidEmail(this string str)
        {
            if (str.IsNullOrEmpty()) return false;
            var pattern = @"^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,}$";
            return Regex.IsMatch(str, pattern);
        }
        //检查是否为有效的手机号格式
        public static bool IsValidPhoneNumber(this string str)
        {
            if (str.IsNullOrEmpty()) return false;
            // Requires exactly eleven digits, a leading 1, and a second digit from 3 to 9.
            // "13812345678" passes. Spaces, dashes or any prefix make it fail.
            var pattern = @"^1[3-9]\d{9}$";
            return Regex.IsMatch(str, pattern);
        }
        //截取字符串并添加省略号
        public static string Truncate(this string str, int maxLength)
        {
            if (str.IsNullOrEmpty()) return str;
            // The ellipsis is added after the cut, so the result can be up to maxLength plus 3
            // characters: "abcdef" with 3 gives "abc...". A negative maxLength makes Substring
            // throw.
            return str.Length <= maxLength ? str : str.Substring(0, maxLength) + "...";
        }
    }
}
