using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace SerialDeviceDisk
{
  /// <summary>
  /// Wrapper that instantiates command classes in a common assembly, used to:
  /// - Instantiate the right class that constructs the device-specific command class instance, both on PC and in the device
  /// - Use customized commands, unknown at compile time
  /// </summary>
  public class SerialDiskApi
  {
    /// <summary>
    /// Maps each required command interface to the parameterless constructor of the first command
    /// class found for it; an interface with no implementing class has no entry, and its GetCmd
    /// lookups return false.
    /// </summary>
    Dictionary<Type, ConstructorInfo> _constructors;

    /// <param name="cmd_assembly_name">ASM file where the command classes may be found</param>
    internal SerialDiskApi(string cmd_assembly_name)
    {
      //Load the specified assembly
      Assembly asm = Assembly.Load(cmd_assembly_name);

      //Identify the command classes represented by the interfaces
      Type[] required_interfaces = new Type[]
        {
          typeof(ISerialDiskApiFileSizeCmd), 
          typeof(ISerialDiskApiFileChecksumCmd),  
          typeof(ISerialDiskApiFileDeleteCmd),  
          typeof(ISerialDiskApiFileListCmd),  
          typeof(ISerialDiskApiDiskFormatCmd),  
          typeof(ISerialDiskApiDiskInfoCmd),
          typeof(ISerialDiskApiBufferSizesCmd),
          typeof(ISerialDiskApiFileReadCmd),  
          typeof(ISerialDiskApiFileWriteCmd), 
          typeof(ISerialDiskApiDiskFolderDeleteContentsCmd),
          typeof(ISerialDiskApiFolderItemsCountCmd)
        };

      // The interface list sets which commands the API can hand out; adding a command means adding
      // its interface here and a matching Get method below.
      Utils.DebugUtils.Trace("SerialDiskApi - Loading commands from " + cmd_assembly_name);

      _constructors = new Dictionary<Type, ConstructorInfo>();

      //~Load the class definitions in the command assembly
      try
      {
        //List all the types in the assembly
        Type[] asm_types = asm.GetTypes();

        //Store the commands constructors
        _constructors = new Dictionary<Type, ConstructorInfo>();
        // Each interface is matched to at most one class: the inner loop stops at the first
        // command class that implements it, so a second implementation in the assembly is ignored.
        for (int i = 0; i < required_interfaces.Length; i++)
        {
          bool cmd_implementing_interface_found = false;
          for (int j = 0; !cmd_implementing_interface_found && (j < asm_types.Length); j++)
          {
            if (
              Utils.DotNetUtils.IsDerivedClass(typeof(CommProtocol.Command), asm_types[j]) &&
              asm_types[j].GetInterfaces().Contains(required_interfaces[i])
              )
            {
              // A new instance is built through this constructor for every command request, so
              // each call gets its own command object with its own parameters.
              ConstructorInfo ci = asm_types[j].GetConstructor(Type.EmptyTypes);
              if (ci != null)
              {
                _constructors.Add(required_interfaces[i], ci);
                Utils.DebugUtils.Trace(string.Format("SerialDiskApi - Class {0} implements interface {1}", asm_types[j].Name, required_interfaces[i].Name));
                cmd_implementing_interface_found = true;
              }
              else
                throw new Exception("SerialDiskApi: commands used by SerialDiskApi must implement a constructor with no parameters");
            }
          }

          // A missing implementation is only traced, not thrown, so a partial command assembly
          // still loads and only the missing commands fail later.
          if (!cmd_implementing_interface_found)
            Utils.DebugUtils.Trace(string.Format("SerialDiskApi - Warning! No class implements interface {0}", required_interfaces[i].Name));

        }


      }
      catch (System.Exception ex)
      {
        // A failure part way through the scan is reported and swallowed, which leaves the
        // interfaces found so far usable and the rest unavailable.
        Utils.ExceptionUtils.ReportProblem(ex);
      }
    }












    /// <summary>
    /// Command to determine the size of a file
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    public bool GetCmdFileSize(string path, out CommProtocol.Command result)
    {
      result = null;

      ISerialDiskApiFileSizeCmd cmd;
      // Returns false both when no class implements the interface and when the command does not
      // accept a path.
      if (GetCmdWithPath<ISerialDiskApiFileSizeCmd>(path, out cmd))
        result = cmd as CommProtocol.Command;

      return result != null;
    }

    /// <summary>
    /// Command to delete the contents of a folder
    /// </summary>
    /// <param name="path"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public bool GetCmdFolderDeleteContents(string path, out CommProtocol.Command result)
    {
      result = null;

      ISerialDiskApiDiskFolderDeleteContentsCmd cmd;
      if (GetCmdWithPath<ISerialDiskApiDiskFolderDeleteContentsCmd>(path, out cmd))
        result = cmd as CommProtocol.Command;

      return result != null;
    }

    /// <summary>
    /// Command to get the number of files in a folder
    /// </summary>
    /// <param name="path"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public bool GetCmdFolderContentsCount(string path, out CommProtocol.Command result)
    {
      result = null;

      ISerialDiskApiFolderItemsCountCmd cmd;
      if (GetCmdWithPath<ISerialDiskApiFolderItemsCountCmd>(path, out cmd))
        result = cmd as CommProtocol.Command;

      return result != null;
    }

    /// <summary>
    /// Command to determine the checksum of a file
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    public bool GetCmdChecksum(string path, out CommProtocol.Command result)
    {
      result = null;

      ISerialDiskApiFileChecksumCmd cmd;
      if (GetCmdWithPath<ISerialDiskApiFileChecksumCmd>(path, out cmd))
        result = cmd as CommProtocol.Command;

      return result != null;
    }

    /// <summary>
    /// Command to delete a file
    /// </summary>
    /// <param name="path"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public bool GetCmdFileDelete(string path, out CommProtocol.Command result)
    {
      result = null;

      ISerialDiskApiFileDeleteCmd cmd;
      if (GetCmdWithPath<ISerialDiskApiFileDeleteCmd>(path, out cmd))
        result = cmd as CommProtocol.Command;

      return result != null;
    }

    /// <summary>
    /// Command to list files in the disk
    /// </summary>
    /// <param name="path"></param>
    /// <param name="max_files"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public bool GetCmdFileList(string path, Int32 max_files, Int32 offset, out CommProtocol.Command result)
    {
      bool ok = false;
      result = null;

      ISerialDiskApiFileListCmd cmd_file_list;
      // The list command is set up through its own SetParams, because it takes an offset and a
      // maximum count besides the path.
      if (this.GetCmd(out cmd_file_list))
      {
        result = cmd_file_list as CommProtocol.Command;
        if (cmd_file_list != null)
        {
          cmd_file_list.SetParams(path, offset, max_files);
          ok = true;
        }
      }

      return ok;
    }

    /// <summary>
    /// Tries to retrieve the command used to format the disk
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    public bool GetCmdDiskFormat(out CommProtocol.Command result)
    {
      result = null;

      ISerialDiskApiDiskFormatCmd cmd;
      if (GetCmd<ISerialDiskApiDiskFormatCmd>(out cmd))
        result = cmd as CommProtocol.Command;

      return result != null;
    }

    /// <summary>
    /// Tries to retrieve the command used to query the status of the disk
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    public bool GetCmdDiskInfo(out CommProtocol.Command result)
    {
      result = null;

      ISerialDiskApiDiskInfoCmd cmd;
      if (GetCmd<ISerialDiskApiDiskInfoCmd>(out cmd))
        result = cmd as CommProtocol.Command;

      return result != null;
    }

    /// <summary>
    /// Command to retrieve the appropriate big buffers size in both directions (dev->pc and pc->dev)
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    public bool GetCmdBufferSizes(out CommProtocol.Command result)
    {
      result = null;

      ISerialDiskApiBufferSizesCmd cmd;
      if (GetCmd<ISerialDiskApiBufferSizesCmd>(out cmd))
        result = cmd as CommProtocol.Command;

      return result != null;
    }

    /// <summary>
    /// Command to read bytes from a file
    /// </summary>
    /// <param name="file_path"></param>
    /// <param name="offset"></param>
    /// <param name="max_bytes"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public bool GetCmdFileRead(string file_path, Int64 offset, Int32 max_bytes, out CommProtocol.Command result)
    {
      result = null;

      ISerialDiskApiFileReadCmd cmd;
      // The read command takes a 64-bit offset into the file and a 32-bit cap on the bytes
      // returned for one request.
      if (GetCmd<ISerialDiskApiFileReadCmd>(out cmd))
      {
        cmd.SetParams(file_path, offset, max_bytes);
        result = cmd as CommProtocol.Command;
      }

      return result != null;
    }

    /// <summary>
    /// Command to write bytes to a file 
    /// </summary>
    /// <param name="file_path"></param>
    /// <param name="offset"></param>
    /// <param name="bytes"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public bool GetCmdFileWrite(string file_path, Int64 offset, byte[] bytes, out CommProtocol.Command result)
    {
      result = null;

      ISerialDiskApiFileWriteCmd cmd;
      if (GetCmd<ISerialDiskApiFileWriteCmd>(out cmd))
      {
        cmd.SetParams(file_path, offset, bytes);
        result = cmd as CommProtocol.Command;
      }

      return result != null;
    }


    /// <summary>
    /// Returns a command by specifying a path as a string
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="result"></param>
    /// <returns></returns>
    private bool GetCmdWithPath<T>(string path, out T result)
    {
      bool ok = false;
      if (GetCmd(out result))
      {
        // Path commands are configured through ISerialDiskApiCmdWithPath; a command that does not
        // implement it gives false here even though an instance was created.
        ISerialDiskApiCmdWithPath cmd2 = result as ISerialDiskApiCmdWithPath;
        if (cmd2 != null)
        {
          cmd2.SetParams(path);
          ok = true;
        }
      }

      return ok;
    }

    /// <summary>
    /// Returns a command based on its type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="result"></param>
    /// <returns></returns>
    private bool GetCmd<T>(out T result)
    {
      ConstructorInfo ci;
      bool ok = false;
      result = default(T);

      if (_constructors.TryGetValue(typeof(T), out ci))
      {
        // Invokes the stored parameterless constructor, so every call returns a fresh instance.
        result = (T)ci.Invoke(new object[] { });
        ok = result != null;
      }

      return ok;
    }
  }
}
