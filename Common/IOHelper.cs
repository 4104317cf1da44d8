/*
 * Wraps System.IO calls that create files and folders and write text as UTF-8, creating the
 * target's folder first when it is missing. The two-argument WriteFile overwrites by passing
 * FileMode.Create to the three-argument one.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace Common
{
    public class IOHelper
    {

        /// <summary>    
        /// 创建文件   
        /// </summary>    
        /// <param name="filepath">      
        /// 文件路径  
        /// </param>   
        public static void CreateFile(String filepath)
        {
            // File.Create truncates an existing file and returns an open stream; closing it at
            // once frees the handle so the file can be opened again.
            File.Create(filepath).Close();
        }
        /// <summary>    
        /// 创建文件夹
        /// </summary>    
        /// <param name="folderpath">  
        /// 文件夹路径  
        /// </param>   
        public static void CreateFolder(String folderpath)
        {
            Directory.CreateDirectory(folderpath);
        }
        /// <summary>    
        /// 写文件
        /// </summary>    
        /// <param name="content">      
        /// 写入的信息  
        /// </param>   
        /// <param name="filepath">  
        /// 写入文件的路径
        /// </param>  
        /// <param name="mode">
        /// 写入方式，添加或覆盖
        /// </param>
        public static void WriteFile(String content, String filepath, FileMode mode)
        {
            String dirpath = Path.GetDirectoryName(filepath);
            // GetDirectoryName gives "" for a bare file name, which is skipped so the file is
            // written in the current directory.
            if (dirpath != "" && !Directory.Exists(dirpath))
            {
                Directory.CreateDirectory(dirpath);
            }
            using (FileStream fsObj = new FileStream(filepath, mode))
            {
                // Encoding.UTF8 writes a byte order mark when writing starts at the beginning of
                // the stream.
                StreamWriter sw = new StreamWriter(fsObj, Encoding.UTF8);
                sw.Write(content);
                sw.Flush();
                sw.Close();
                fsObj.Close();
            }
        }

        public static void WriteFile(String content, String filepath)
        {
            WriteFile(content, filepath, FileMode.Create);
        }
    }
}
