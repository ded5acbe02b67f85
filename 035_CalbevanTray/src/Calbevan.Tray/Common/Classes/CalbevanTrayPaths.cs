/*
 * Builds, once per process, the full paths of the tray's database files under the machine-wide
 * common application data folder, and of its JSON settings files in a Settings folder beside the
 * running assembly. The constructor computes each path and calls CreateAndSetPermissions for each
 * one that Directory.Exists reports missing. It then exposes the paths as properties. Settings
 * reads the three JSON paths when it first loads, so this instance is built before any setting is
 * read.
 */
using System;
using System.IO;
using System.Reflection;

namespace Calbevan.Tray.Common
{
  public class CalbevanTrayPaths : Calbevan.Common.CalbevanPaths
  {
    static CalbevanTrayPaths localInstance = null;
    /// <summary>
    /// Hides the base Instance with new, so code that calls CalbevanPaths.Instance, as
    /// LocalDataStorage does, gets the base object and not this one. This instance is created on
    /// first access.
    /// </summary>
    public static new CalbevanTrayPaths Instance
    {
      get
      {
        if (localInstance == null)
          localInstance = new CalbevanTrayPaths();
        return localInstance;
      }
    }
    string section = "CalbevanTrayPaths";
    internal CalbevanTrayPaths() : base()
    {
      // CommonApplicationData is shared by every user account on the machine, so all the database
      // paths below are common to all accounts.
      var pathPick = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

      // Location is the file path of the assembly that contains this class; its directory anchors
      // the Settings folder further down.
      this.ExecutionPathFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      DbEventBufferFromDevice = Path.Combine(pathPick, @"CALBEVAN/Calbevan.Tray/BufferEventFromDevice.db");
      // The test is Directory.Exists on the file path, so CreateAndSetPermissions runs whenever no
      // directory of that name exists. The same pattern repeats for each of the eight database
      // paths.
      if (!Directory.Exists(DbEventBufferFromDevice))
        CreateAndSetPermissions(DbEventBufferFromDevice);

      DbEventBufferToDevice = Path.Combine(pathPick, @"CALBEVAN/Calbevan.Tray/BufferEventToDevice.db");
      if (!Directory.Exists(DbEventBufferToDevice))
        CreateAndSetPermissions(DbEventBufferToDevice);

      DbScaleBufferFactors = Path.Combine(pathPick, @"CALBEVAN/Calbevan.Tray/BufferScaleFactors.db");
      if (!Directory.Exists(DbScaleBufferFactors))
        CreateAndSetPermissions(DbScaleBufferFactors);

      DbScaleBufferProducts = Path.Combine(pathPick, @"CALBEVAN/Calbevan.Tray/BufferScaleProducts.db");
      if (!Directory.Exists(DbScaleBufferProducts))
        CreateAndSetPermissions(DbScaleBufferProducts);

      DbCallerIDBuffer = Path.Combine(pathPick, @"CALBEVAN/Calbevan.Tray/BufferCallerID.db");
      if (!Directory.Exists(DbCallerIDBuffer))
        CreateAndSetPermissions(DbCallerIDBuffer);

      DbProvider = Path.Combine(pathPick, @"CALBEVAN/Calbevan.Tray/FeatureProviders.db");
      if (!Directory.Exists(DbProvider))
        CreateAndSetPermissions(DbProvider);

      DbClientDevices = Path.Combine(pathPick, @"CALBEVAN/Calbevan.Tray/ClientDevices.db");
      if (!Directory.Exists(DbClientDevices))
        CreateAndSetPermissions(DbClientDevices);

      DbCommunication = Path.Combine(pathPick, @"CALBEVAN/Calbevan.Tray/Communication.db");
      if (!Directory.Exists(DbCommunication))
        CreateAndSetPermissions(DbCommunication);

      // This depends on ExecutionPathFolder being set above, so the two steps must stay in this
      // order.
      this.SettingFolder = Path.Combine(this.ExecutionPathFolder, "Settings/");
      if (!Directory.Exists(this.SettingFolder))
        CreateAndSetPermissions(this.SettingFolder);

      // Only paths are built here; Settings.init reads the files by deserialising them through
      // ObjectSerialise.
      this.SettingService = Path.Combine(this.SettingFolder, "SettingService.json");
      this.SettingScaleService = Path.Combine(this.SettingFolder, "SettingScaleService.json");
      this.SettingCallerIDService = Path.Combine(this.SettingFolder, "SettingCallerIDService.json");

    }
    public string ExecutionPathFolder { get; set; }

    public string SettingFolder { get; internal set; }

    public string DbProvider { get; private set; }

    public string DbScaleBufferFactors { get; private set; }

    public string DbScaleBufferProducts { get; private set; }

    public string DbClientDevices { get; private set; }

    public string DbCallerIDBuffer { get; private set; }

    public string DbEventBufferFromDevice { get; private set; }

    public string DbEventBufferToDevice { get; private set; }

    public string DbCommunication { get; private set; }

    public string SettingService { get; internal set; }

    public string SettingScaleService { get; internal set; }

    public string SettingCallerIDService { get; internal set; }

  }
}
