// Stand-in for the Windows service control manager (stubs/System.ServiceProcess). Mono's own
// ServiceController throws NotImplementedException on Linux; Mono loads this assembly from the
// program's folder instead (Windows keeps its own from the GAC). Only the members ScnDrvInst calls.
// A service is a line "service<TAB>name<TAB>Running|Stopped<TAB>starts" of the Windows host
// stand-in's state file (stubs/WinHost, WinHost.state in the current folder); a service that has
// no line does not exist.
using System.IO;
using System.Linq;
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus { Stopped = 1, StartPending, StopPending, Running, ContinuePending, PausePending, Paused }

    public class ServiceController
    {
        private const string StateFile = "WinHost.state";
        private readonly string name;

        public ServiceController(string name)
        {
            this.name = name;
        }

        public ServiceControllerStatus Status
        {
            get { return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), Fields()[2]); }
        }

        public void Stop()
        {
            Write(ServiceControllerStatus.Stopped, 0);
        }

        public void Start()
        {
            if (Status != ServiceControllerStatus.Stopped)
            {
                throw new InvalidOperationException("Service " + name + " is already running.");
            }
            Write(ServiceControllerStatus.Running, 1);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            if (Status != desiredStatus)
            {
                throw new TimeoutException();
            }
        }

        private string[] Lines()
        {
            return File.Exists(StateFile) ? File.ReadAllLines(StateFile) : new string[0];
        }

        private bool IsMine(string line)
        {
            string[] fields = line.Split('\t');
            return fields.Length > 2 && fields[0] == "service" && string.Equals(fields[1], name, StringComparison.OrdinalIgnoreCase);
        }

        private string[] Fields()
        {
            string line = Lines().FirstOrDefault(IsMine);
            if (line == null)
            {
                throw new InvalidOperationException("Service " + name + " was not found on this computer.");
            }
            return line.Split('\t');
        }

        private void Write(ServiceControllerStatus status, int started)
        {
            string[] fields = Fields();
            int starts = (fields.Length > 3 ? int.Parse(fields[3]) : 0) + started;
            string line = string.Join("\t", "service", fields[1], status.ToString(), starts.ToString());
            File.WriteAllLines(StateFile, Lines().Select(l => IsMine(l) ? line : l));
        }
    }
}
