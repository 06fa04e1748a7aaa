/*
 * Treats a non-empty binary as a PIC24 image made of 4-byte groups whose fourth byte must be 0 or
 * 255, and reads text that is stored only in the first two bytes of each group. FindString locates
 * a string among those kept bytes and returns the file offset of its first byte. ReadAsAsciiString
 * reads printable text back from such an offset using the same filtering, so the two can be
 * chained. Each method opens the file itself without sharing and closes it before returning.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Firmware
{
    public class ExecutableBinPic24 : ExecutableBinUnknownPlatform, ICloneable
    {
        public ExecutableBinPic24(string file_path) : base(file_path)
        {
            _extension_expected = ExecutableBinUnknownPlatform.USUAL_EXTENSION;
            _format = GetType();
        }

        public ExecutableBinPic24(ExecutableBinPic24 original) : base(original) { }

        public override bool IsWellFormatted()
        {
            bool well_formatted = false;

            // Builds on the base non-empty check, so an empty file fails before it is opened.
            if (base.IsWellFormatted())
            {
                long file_length = FileSystem.FileUtils.FileSize(path);
                
                FileStream file = FileSystem.FileUtils.TryOpenFile(path, FileAccess.Read, FileShare.None);
                if (file != null)
                {
                    // The chunk size is a multiple of 4. While each Read fills the buffer, the
                    // in-chunk index that starts at 3 and steps by 4 lands on file offsets 3, 7,
                    // 11 and so on.
                    const int MAX_READED = 100 * 1024;
                    byte[] bytes = new byte[MAX_READED];
                    long readed_from_file = 0;
                    
                    well_formatted = true;
                    int readed_this_raw;
                    do
                    {
                        readed_this_raw = file.Read(bytes, 0, bytes.Length);
                        readed_from_file += readed_this_raw;

                        // Only the last byte of each group is checked. For example, the group 12
                        // 34 56 00 passes, while 12 34 56 07 fails.
                        for (int i = 3; well_formatted && i < readed_this_raw; i += 4)
                        {
                            if (bytes[i] != 0 && bytes[i] != 255)
                            {
                                well_formatted = false;
                            }
                        }
                    }
                    while (well_formatted && readed_from_file < file_length && readed_this_raw > 0);
                    file.Close();

                    // The whole file must have been read. A read that returns 0 before the length
                    // is reached leaves the result false.
                    well_formatted = well_formatted && readed_from_file == file_length;
                }
            }

            return well_formatted;
        }

        /// <summary>
        /// Searches for needle's Encoding.Default bytes, comparing only positions 0 and 1 of each
        /// 4-byte group, so a match may span groups. offset is the file offset of the first matched
        /// byte, or -1 when nothing is found, the needle is empty or the file is empty.
        /// </summary>
        public bool FindString(string needle, out int offset)
        {
            bool found = false;
            offset = -1;

            long file_length = FileSystem.FileUtils.FileSize(path);
            if (!String.IsNullOrEmpty(needle) && file_length > 0)
            {
                FileStream file = FileSystem.FileUtils.TryOpenFile(path, FileAccess.Read, FileShare.None);
                if (file != null)
                {
                    const int MAX_READED = 100 * 1024;
                    byte[] bytes = new byte[MAX_READED];
                    int readed_from_file = 0;

                    int readed_this_raw;
                    byte[] bytes_needle = Encoding.Default.GetBytes(needle);
                    int matches = 0;
                    do
                    {
                        readed_this_raw = file.Read(bytes, 0, bytes.Length);
                        for (int i = 0; !found && i < readed_this_raw; i++)
                        {
                            // The two modulo tests are zero at positions 3 and 2. For needle "ABC"
                            // and bytes A B x x C, A and B match at 0 and 1, positions 2 and 3 are
                            // skipped, C matches at 4, and offset is 0.
                            if ((i + 1) % 4 != 0 && (i + 2) % 4 != 0)
                            {
                                if (bytes[i] == bytes_needle[matches])
                                {
                                    matches++;
                                    if (matches == 1)
                                    {
                                        offset = readed_from_file + i;
                                    }
                                }
                                else
                                {
                                    // A mismatch restarts the match and clears the recorded
                                    // offset. A partial match carries across chunk boundaries
                                    // because matches is kept outside the read loop.
                                    matches = 0;
                                    offset = -1;
                                }
                            }
                            if (matches == bytes_needle.Length)
                            {
                                found = true;
                            }
                        }
                        // This is added only after the chunk has been scanned, so the offset
                        // computed above counts from the chunk's start position.
                        readed_from_file += readed_this_raw;
                    } while (!found && readed_from_file < file_length && readed_this_raw > 0);

                    file.Close();
                }
            }
    
            return found;
        }


        /// <summary>
        /// Collects up to max_chars bytes from file offset offset, keeping only positions 0 and 1
        /// of each 4-byte group, and cuts the text at the first non-printable byte. It fails when
        /// the offset is outside the file, the file cannot be opened, nothing is read or the first
        /// kept byte is not printable.
        /// </summary>
        public bool ReadAsAsciiString(int offset, int max_chars, out string result)
        {
            bool success = false;

            long file_length = FileSystem.FileUtils.FileSize(path);
            result = string.Empty;

            if (offset >= 0 && offset < file_length)
            {
                FileStream file = FileSystem.FileUtils.TryOpenFile(path, FileAccess.Read, FileShare.None);
                if (file != null)
                {
                    const int EXTRA_SPACE = 1;
                    // About half the raw bytes are skipped, so roughly twice max_chars bytes are
                    // read, plus one. For example, max_chars 100 reads 201 bytes; requests of 2 or
                    // fewer read 4.
                    byte[] bytes = new byte[max_chars <= 2 ? 4 : (max_chars*2) + EXTRA_SPACE];

                    file.Seek(offset, SeekOrigin.Begin);
                    int readed = file.Read(bytes, 0, bytes.Length);
                    // The buffer is trimmed to what was actually read, so reading near the end of
                    // the file yields fewer characters.
                    Array.Resize(ref bytes, readed);
                    
                    byte[] selected = Enumerable.Repeat((byte)0, max_chars).ToArray();
                    int selected_idx = 0;
                    for (int i = 0; i < bytes.Length && selected_idx < selected.Length; i++)
                    {
                        // Positions are computed from the file offset, not the buffer index, so an
                        // unaligned offset keeps the same grouping as FindString.
                        if ((offset + i + 1) % 4 != 0 && (offset + i + 2) % 4 != 0)
                        {
                            selected[selected_idx] = bytes[i];
                            selected_idx ++;
                        }
                    }
                    file.Close();

                    Array.Resize(ref selected, selected_idx);
                    if (selected.Length > 0)
                    {
                        bool printable = true;
                        for (int i = 0; printable && i < selected.Length; i++)
                        {
                            if (selected[i] >= 32 && selected[i] <= 126)
                            {
                                printable = true;
                            }
                            else if (i > 0)
                            {
                                // A non-printable byte after the first truncates the text there,
                                // which also ends the loop. For example, kept bytes 'A', 'B', 0
                                // become "AB".
                                Array.Resize(ref selected, i);
                            }
                            else
                            {
                                // A non-printable first byte makes the whole read fail.
                                printable = false;
                            }
                        }

                        if (printable)
                        {
                            result = Encoding.Default.GetString(selected);
                            success = true;
                        }
                    }
                }
            }
            return success;
        }
    }
}
