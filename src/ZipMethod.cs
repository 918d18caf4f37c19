using System.IO.Compression;

namespace Tender
{
    /// <summary>
    /// 商务标文件的压缩与解压
    /// </summary>
    class ZipMethod
    {
        /// <summary>
        /// 解压文件到文件夹
        /// </summary>
        /// <param name="zipFile"></param>
        /// <param name="targetDirectory"></param>
        public static void MyExtract(string zipFile, string targetDirectory)
        {
            ZipFile.ExtractToDirectory(zipFile, targetDirectory);
        }

        /// <summary>
        /// 压缩文件夹内的文件，放在压缩文件的根下
        /// </summary>
        /// <param name="sourceDirectory"></param>
        /// <param name="zipFile"></param>
        public static void CompressionFile(string sourceDirectory, string zipFile)
        {
            ZipFile.CreateFromDirectory(sourceDirectory, zipFile);
        }
    }
}
