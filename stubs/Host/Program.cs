// The program's start on the host stand-in.
namespace QualaFen.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Platform.Init();
            return 0;
        }
    }
}
