using System;
using System.IO;
using System.Linq;
using BRAMETIA.GCode;
using BRAMETIA.PathImport;

namespace BRAMETIA
{
    class Program
    {
        /// <summary>
        /// Reads NC file paths, one a line, until an empty line, and writes each as a .gcode file
        /// beside it. The launcher passes its own path as the one argument.
        /// </summary>
        static void Main(string[] args)
        {
            string path;
            while (!string.IsNullOrEmpty(path = Console.ReadLine()))
            {
                Type importType = typeof(Program).Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttributes(typeof(PathImportAttribute), false)
                    .Any(a => string.Equals(((PathImportAttribute)a).Extension, Path.GetExtension(path), StringComparison.OrdinalIgnoreCase)));
                if (importType == null)
                {
                    Console.WriteLine($"File type not supported: {path}");
                    continue;
                }

                PathImport.PathImport import = (PathImport.PathImport)Activator.CreateInstance(importType);
                import.LoadFile(path);
                string gcodePath = Path.ChangeExtension(path, ".gcode");
                File.WriteAllText(gcodePath, new NC2GC(import.Paths, import.Rect).ToString(NC2GCConfig.Default, new GCodeWriterConfig()));
                Console.WriteLine(gcodePath);
            }
        }
    }
}
