// Stand-in for the maker's self-extracting AppStoreUpdates.EXE: it carries the sample catalog,
// home apps and icons as embedded resources and writes each into the folder given as /t:<folder>.
using System.IO;
using System.Linq;
using System.Reflection;

namespace AppStoreUpdates
{
    class Program
    {
        static void Main(string[] args)
        {
            var targetFolder = args.First(x => x.StartsWith("/t:")).Substring(3);
            var assembly = Assembly.GetExecutingAssembly();

            foreach (var name in assembly.GetManifestResourceNames())
            {
                using (var resource = assembly.GetManifestResourceStream(name))
                using (var file = File.Create(Path.Combine(targetFolder, name)))
                {
                    resource.CopyTo(file);
                }
            }
        }
    }
}
