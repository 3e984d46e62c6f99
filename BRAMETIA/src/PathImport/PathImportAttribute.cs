using System;

namespace BRAMETIA.PathImport
{
    /// <summary>
    /// Names an importer and the file extension it reads, such as ".nc".
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PathImportAttribute : Attribute
    {
        public string Name;
        public string Extension;

        public PathImportAttribute(string name, string extension)
        {
            Name = name;
            Extension = extension;
        }
    }
}
