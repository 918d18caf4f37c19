// 替身：代替用文件启动商务标工具的那个程序（它不属于本项目）。
// 它在命名管道 mypipey 上等商务标工具连上来，把命令行给出的文件的完整路径按 Unicode 写过去，然后结束。
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace PipeHost
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (NamedPipeServerStream pipe = new NamedPipeServerStream("mypipey", PipeDirection.InOut))
            {
                pipe.WaitForConnection();
                byte[] path = Encoding.Unicode.GetBytes(Path.GetFullPath(args[0]));
                pipe.Write(path, 0, path.Length);
            }
        }
    }
}
