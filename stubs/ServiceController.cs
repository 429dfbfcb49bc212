// Stand-in for the part of System.ServiceProcess.ServiceController that the program calls: the Windows
// service control manager is a host program. The state of a service is kept in a file in the temp folder.
using System;
using System.IO;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController : IDisposable
    {
        private readonly string m_strStateFile;

        public ServiceController(string name)
        {
            m_strStateFile = Path.Combine(Path.GetTempPath(), name + ".service");
        }

        public ServiceControllerStatus Status
        {
            get { return File.Exists(m_strStateFile) ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped; }
        }

        public void Start()
        {
            File.WriteAllText(m_strStateFile, DateTime.Now.ToString("o"));
        }

        public void Stop()
        {
            File.Delete(m_strStateFile);
        }

        public void Dispose()
        {
        }
    }
}
