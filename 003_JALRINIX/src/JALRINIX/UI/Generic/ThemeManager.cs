/*
 * Loads three color-scheme resource dictionaries from XAML files under the application folder and
 * swaps one into the application's merged resources on request. The constructor builds the folder
 * path, then loads every theme into the _themes map. A missing or unreadable file just leaves its
 * theme out of the map. ApplyTheme removes one merged dictionary that holds the "themePrimary"
 * key, adds the chosen theme, updates CurrentTheme and raises ThemeChanged. It relies on
 * Application.Current, so it needs a running WPF application.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace JALRINIX.UI.Generic
{
    /// <summary>
    /// 主题类型枚举
    /// </summary>
    public enum ThemeType
    {
        /// <summary>
        /// 蓝色主题（默认）
        /// </summary>
        Blue,

        /// <summary>
        /// 暗色主题
        /// </summary>
        Dark,

        /// <summary>
        /// 亮色主题
        /// </summary>
        Light
    }

    /// <summary>
    /// 主题管理器类
    /// </summary>
    public class ThemeManager
    {
        /// <summary>
        /// 当前主题
        /// </summary>
        public ThemeType CurrentTheme { get; private set; }

        /// <summary>
        /// 主题资源字典
        /// </summary>
        private readonly Dictionary<ThemeType, ResourceDictionary> _themes = new Dictionary<ThemeType, ResourceDictionary>();

        /// <summary>
        /// 主题目录路径
        /// </summary>
        private readonly string _themeDirectory;

        /// <summary>
        /// 主题改变事件
        /// </summary>
        public event EventHandler<ThemeChangedEventArgs> ThemeChanged;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeManager()
        {
            // The path is based on the executable's base directory, not the working directory.
            // Dark.xaml, for example, is read from the base directory's
            // Resources\Theme\ColorSchemes folder.
            _themeDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Theme", "ColorSchemes");
            LoadThemes();
        }

        /// <summary>
        /// 加载主题
        /// </summary>
        private void LoadThemes()
        {
            // Each LoadTheme call catches its own errors, so a broken Dark.xaml still lets
            // Light.xaml load.
            try
            {
                // 加载蓝色主题
                LoadTheme(ThemeType.Blue, "Blue.xaml");
                // 加载暗色主题
                LoadTheme(ThemeType.Dark, "Dark.xaml");
                // 加载亮色主题
                LoadTheme(ThemeType.Light, "Light.xaml");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"加载主题失败: {ex.Message}");
            }
        }

        /// <summary>
        /// 加载指定主题
        /// </summary>
        private void LoadTheme(ThemeType themeType, string fileName)
        {
            try
            {
                string filePath = Path.Combine(_themeDirectory, fileName);
                // A missing file is skipped without any message, and its theme stays absent from
                // _themes.
                if (File.Exists(filePath))
                {
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        // Parses loose XAML at runtime. A root element that isn't a
                        // ResourceDictionary becomes null through the cast and is ignored. Parse
                        // errors throw and are logged by the catch below.
                        ResourceDictionary resource = XamlReader.Load(fs) as ResourceDictionary;
                        if (resource != null)
                        {
                            // The indexer assignment replaces any earlier dictionary stored for
                            // this theme.
                            _themes[themeType] = resource;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go only to console output, so the caller never learns that a theme is
                // missing.
                Console.WriteLine($"加载主题 {themeType} 失败: {ex.Message}");
            }
        }

        /// <summary>
        /// 应用主题
        /// </summary>
        public void ApplyTheme(ThemeType themeType)
        {
            // For a theme that failed to load, this method changes nothing: the resources stay as
            // they were, CurrentTheme keeps its value and no event fires.
            if (_themes.TryGetValue(themeType, out ResourceDictionary theme))
            {
                // 移除当前主题
                if (Application.Current.Resources.MergedDictionaries.Count > 0)
                {
                    // 移除所有主题相关的资源字典
                    for (int i = Application.Current.Resources.MergedDictionaries.Count - 1; i >= 0; i--)
                    {
                        // Scans from the end, so the most recently merged dictionary carrying the
                        // theme key is the one found.
                        ResourceDictionary dict = Application.Current.Resources.MergedDictionaries[i];
                        // 检查是否是主题资源字典（通过检查是否包含主题特定的资源）
                        if (dict.Contains("themePrimary"))
                        {
                            Application.Current.Resources.MergedDictionaries.Remove(dict);
                            // Stops after the first match, so only one theme dictionary is
                            // removed. Any others with the same key stay merged.
                            break;
                        }
                    }
                }

                // 应用新主题
                Application.Current.Resources.MergedDictionaries.Add(theme);
                // Until the first successful ApplyTheme, CurrentTheme reads Blue. Blue is the
                // enum's default value, not necessarily the theme that was applied.
                CurrentTheme = themeType;

                // 触发主题改变事件
                ThemeChanged?.Invoke(this, new ThemeChangedEventArgs(themeType));
            }
        }

        /// <summary>
        /// 主题改变事件参数
        /// </summary>
        public class ThemeChangedEventArgs : EventArgs
        {
            /// <summary>
            /// 新主题类型
            /// </summary>
            public ThemeType NewTheme { get; }

            /// <summary>
            /// 构造函数
            /// </summary>
            public ThemeChangedEventArgs(ThemeType newTheme)
            {
                NewTheme = newTheme;
            }
        }
    }
}
