/*
 * Pairs a file path with its source file as two settable strings.
 */
namespace XPanel.Generic
{
    public class FileItem
    {
        public string FilePath { get; set; }
        public string SrcFile { get; set; }
    }
}
