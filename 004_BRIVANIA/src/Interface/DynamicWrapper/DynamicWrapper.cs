using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace BRIVANIA.Interface.DynamicWrapper
{
    /// <summary>
    /// Reads a member of the wrapped host object by the first of several names that it has (a public property or
    /// field), default(T) when it has none of them or the value is of another type.
    /// </summary>
    internal static class DynamicMember
    {
        public static T Get<T>(object actualObject, params string[] names)
        {
            foreach (string name in names)
            {
                PropertyInfo property = actualObject.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                FieldInfo field = actualObject.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
                object value = property != null ? property.GetValue(actualObject, null) : field?.GetValue(actualObject);
                if (property != null || field != null)
                {
                    return value is T ? (T)value : default(T);
                }
            }
            return default(T);
        }
    }

    public partial class FileFormatDynamicWrapper
    {
        object _actualObject;

        T Get<T>(params string[] names)
        {
            return DynamicMember.Get<T>(_actualObject, names);
        }
    }

    public partial class OcrLanguageDynamicWrapper
    {
        object _actualObject;

        T Get<T>(params string[] names)
        {
            return DynamicMember.Get<T>(_actualObject, names);
        }
    }

    public partial class SaveLocationDynamicWrapper
    {
        object _actualObject;
        CancellationToken token;
        readonly FileProvider _provider = new FileProvider();

        T Get<T>(params string[] names)
        {
            return DynamicMember.Get<T>(_actualObject, names);
        }

        /// <summary>
        /// Deletes a file of a local or network folder and tells how that went.
        /// </summary>
        class FileProvider
        {
            public BROWSEFILEERROR DeleteFile(string path)
            {
                try
                {
                    File.Delete(path);
                    return BROWSEFILEERROR.SUCCESS;
                }
                catch (DirectoryNotFoundException)
                {
                    return BROWSEFILEERROR.FOLDER_ERROR;
                }
                catch (UnauthorizedAccessException)
                {
                    return Directory.Exists(path) ? BROWSEFILEERROR.FOLDER_ERROR : BROWSEFILEERROR.USER_PASS_INCORRECT;
                }
                catch (IOException)
                {
                    return BROWSEFILEERROR.FILE_ERROR;
                }
            }
        }
    }
}
