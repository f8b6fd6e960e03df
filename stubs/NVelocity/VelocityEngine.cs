// Stand-in for NVelocity's NVelocity.App.VelocityEngine: loads templates from the file resource
// loader's path, read with the "input.encoding" setting.
using System.IO;
using System.Text;
using Commons.Collections;

namespace NVelocity.App
{
    public class VelocityEngine
    {
        private ExtendedProperties props = new ExtendedProperties();

        public void Init(ExtendedProperties p)
        {
            props = p;
        }

        public Template GetTemplate(string name)
        {
            string root = props.GetString("file.resource.loader.path", ".");
            string file = name.TrimStart('/', '\\').Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            Encoding encoding = Encoding.GetEncoding(props.GetString("input.encoding", "ISO-8859-1"));
            return new Template(File.ReadAllText(Path.Combine(root, file), encoding));
        }
    }
}
