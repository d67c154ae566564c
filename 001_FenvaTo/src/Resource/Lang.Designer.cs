namespace FenvaTo.Resource {
    /// <summary>
    ///   Lớp Resource cấp phát chỗ chứa mã được thiết kế lại để làm việc với tài nguyên được ngôn ngữ hóa, v.v.
    /// </summary>
    // Được lớp này tạo bằng trình tạo StronglyTypedResourceBuilder
    // thông qua một công cụ như ResGen hoặc Visual Studio.
    // Để thêm hoặc xóa thành viên, hãy chỉnh sửa tệp .ResX, sau đó chạy lại ResGen
    // với tùy chọn /str hoặc xây dựng lại dự án VS của bạn.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Lang {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Lang() {
        }
        
        /// <summary>
        ///   Trả về thể hiện ResourceManager đã được lưu trong bộ nhớ đệm bởi lớp này.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FenvaTo.Resource.Lang", typeof(Lang).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Ghi đè thuộc tính CurrentUICulture của luồng hiện tại cho tất cả
        ///   Tra cứu tài nguyên bằng lớp Resource cấp phát chỗ chứa mạnh mẽ này.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Tra cứu một chuỗi được bản địa hóa tương tự File {0} could not open.
        /// </summary>
        public static string FileCouldNotOpenInfo {
            get {
                return ResourceManager.GetString("FileCouldNotOpenInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu một chuỗi được bản địa hóa tương tự File {0} not found.
        /// </summary>
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu một chuỗi được bản địa hóa tương tự Message.
        /// </summary>
        public static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu một chuỗi được bản địa hóa tương tự Some objects are not valid to add to the document.
        /// </summary>
        public static string ObjAddToDocInfo {
            get {
                return ResourceManager.GetString("ObjAddToDocInfo", resourceCulture);
            }
        }
    }
}
