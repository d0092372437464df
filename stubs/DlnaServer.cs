// Stand-in for the DLNA media server, which is not part of this program: it serves nothing and
// only keeps whether it runs, so that the main window can start, stop and restart it.
namespace DLNA_Server
{
    class DlnaServer
    {
        public bool IsRunning { get; private set; }

        public void Start()
        {
            IsRunning = true;
        }

        public void Stop()
        {
            IsRunning = false;
        }
    }
}
