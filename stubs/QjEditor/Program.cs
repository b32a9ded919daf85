// Stand-in for the courseware editor that DalviTra opens a courseware in (a whole program, not
// rebuilt): it loads the folder's `data` file and prints the folder's name, the number of slides
// and their names.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QjEditor
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: QjEditor <courseware folder> [openType]");
                return 1;
            }
            var folder = args[0];
            var data = JObject.Parse(File.ReadAllText(Path.Combine(folder, "data")));
            var slides = (data["slides"] as JArray ?? new JArray()).Select(s => (string)s["name"]).ToList();
            Console.WriteLine("课件: " + new DirectoryInfo(folder).Name + (args.Length > 1 ? " (" + args[1] + ")" : string.Empty));
            Console.WriteLine("页数: " + slides.Count);
            foreach (var name in slides)
            {
                Console.WriteLine(name);
            }
            return 0;
        }
    }
}
