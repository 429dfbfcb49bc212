// Stand-in for the Windows shell's link writer (IWshRuntimeLibrary, a COM host): writes the link as a
// text file with the target, its arguments and its working folder.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }

        private class WshShortcut : IWshShortcut
        {
            private readonly string m_strPathLink;

            public WshShortcut(string strPathLink)
            {
                m_strPathLink = strPathLink;
            }

            public string TargetPath { get; set; }
            public string Arguments { get; set; }
            public string WorkingDirectory { get; set; }

            public void Save()
            {
                Directory.CreateDirectory(Path.GetDirectoryName(m_strPathLink));
                File.WriteAllLines(m_strPathLink, new string[] { "[Shortcut]", "TargetPath=" + TargetPath, "Arguments=" + Arguments, "WorkingDirectory=" + WorkingDirectory });
            }
        }
    }
}
