/*
 * Reads a property by name through reflection, using public instance properties unless other
 * binding flags are passed. A missing, write-only or throwing property yields null, while a null
 * target object throws.
 */
using System;
using System.Reflection;

public class ReflectionHelper
{
    // 通过反射获取属性值的通用方法，支持实例属性，若属性不存在返回null
    public static object GetPropertyValue(object obj, string propertyName, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance)
    {
        if (obj == null)
            throw new ArgumentNullException(nameof(obj));

        // GetProperty throws AmbiguousMatchException when more than one property matches the name.
        // That happens, for example, when a derived class hides a property with new. The exception
        // is raised outside the try, so it reaches the caller.
        PropertyInfo propInfo = obj.GetType().GetProperty(propertyName, flags);

        if (propInfo != null && propInfo.CanRead)
        {
            try
            {
                // Any exception from the getter is swallowed. A null result can therefore mean a
                // null value, a missing property or a failing getter.
                return propInfo.GetValue(obj);
            }
            catch
            {
                // 获取属性值出错返回null
                return null;
            }
        }

        // 属性不存在或不可读，返回null
        return null;
    }
}
