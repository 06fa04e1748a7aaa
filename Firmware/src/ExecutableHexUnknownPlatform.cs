/*
 * Checks text-based HEX files at two levels. IsWellFormatted only requires every byte to be
 * printable ASCII or a line break. HexFormatIsCorrect parses each line as an Intel HEX record with
 * IntelHexSerializer. The two checks run independently of each other.
 */
using System;
using System.IO;
using FileSystem;

namespace Firmware
{
    public class ExecutableHexUnknownPlatform : ExecutableFile, ICloneable
    {
        public static string USUAL_EXTENSION = "HEX";

        public ExecutableHexUnknownPlatform(string file_path) : base (file_path)
        {
            _extension_expected = USUAL_EXTENSION;
            _format = GetType();
        }

        public ExecutableHexUnknownPlatform(ExecutableBinUnknownPlatform original) : base(original) { }

        public override bool IsWellFormatted()
        {
            bool well_formatted = false;

            long file_size = FileUtils.FileSize(path);

            // Empty files fail. A file that cannot be opened also fails, because printable_content
            // is never set to true.
            if (file_size > 0)
            {
                int total_readed = 0;
                bool printable_content = false;
                
                FileStream file = FileUtils.TryOpenFile(path, FileAccess.Read, FileShare.Read);
                if (file != null)
                {
                    const int MAX_READED = 100 * 1024;
                    byte[] content = new byte[MAX_READED];
                    printable_content = true;

                    do
                    {
                        int readed = file.Read(content, 0, content.Length);
                        Array.Resize(ref content, readed);
                        
                        for (int i = 0; printable_content && i < readed; i++)
                        {
                            // CR and LF are allowed. Any other byte outside 32 to 126, such as a
                            // tab or NUL, rejects the file and stops the scan.
                            if (content[i] != '\n' && content[i] != '\r')
                            {
                                if (content[i] < 32 || content[i] > 126)
                                {
                                    printable_content = false;
                                }
                            }
                        }

                        total_readed += readed;
                    } while (printable_content && total_readed < file_size);
                    
                    file.Close();
                }

                if (printable_content)
                {
                    well_formatted = true;
                }
            }

            return well_formatted;
        }

        /// <summary>
        /// Reads line by line until ReadLine returns null or an empty line; both count as the end,
        /// so lines after a blank line are never parsed.
        /// </summary>
        public bool HexFormatIsCorrect()
        {
            bool format_correct = false;
            
            StreamReader tr = new StreamReader(path);
            if (tr != null)
            {
                IntelHexSerializer serializer = new IntelHexSerializer();

                bool eof = false;
                bool error_detected = false;

                do
                {
                    string lineStr = tr.ReadLine();
                    if (String.IsNullOrEmpty(lineStr))
                    {
                        eof = true;
                    }
                    else
                    {
                        try
                        {
                            serializer.Deserialize(lineStr);
                        }
                        catch (Exception e)
                        {
                            // Records rejected with the message UNSUPPORTED_RECORD_TYPE are
                            // tolerated. Any other exception stops the loop and marks the file as
                            // incorrect.
                            if (e.Message != "UNSUPPORTED_RECORD_TYPE")
                            {
                                error_detected = true;
                            }
                        }
                    }
                } while (!eof && !error_detected);

                tr.Close();

                // The result is true only when the end was reached without an error, so an empty
                // file counts as correct.
                if (eof && !error_detected)
                {
                    format_correct = true;
                }
            }
    
            return format_correct;
        }
    }
}
