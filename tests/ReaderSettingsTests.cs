using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>The Reader's user settings across a restart, and its window in another language (PLAN §4, 10-12).</summary>
[Collection(DeviceStandIn.COLLECTION)]
public class ReaderSettingsTests
{
    private static ApplicationSettingsBase Settings()
    {
        return (ApplicationSettingsBase)Type.GetType("WaveMon_Reader.Properties.Settings, WaveMon_Reader").GetProperty("Default").GetValue(null);
    }

    /// <summary>Runs f as a start of the program would: a new application domain with the program's own configuration file.</summary>
    private static string InProgram(CrossAppDomainDelegate f)
    {
        string bin = AppDomain.CurrentDomain.BaseDirectory;
        AppDomain domain = AppDomain.CreateDomain("WaveMon_Reader", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = Path.Combine(bin, "WaveMon_Reader.exe.config") });
        try { domain.DoCallBack(f); return (string)domain.GetData("settings"); }
        finally { AppDomain.Unload(domain); }
    }

    /// <summary>Some choices, as the window's handlers make and save them; the other settings are not touched.</summary>
    private static void ChooseAndSave()
    {
        var s = Settings();
        s["dateFormat"] = "yyyy/MM/dd";
        s["UI_Black"] = false;
        s["chartEFieldAvgActivated"] = false;
        s["ChartLogarithmicScale"] = true;
        s.Save();
    }

    private static void ReadBack()
    {
        var s = Settings();
        AppDomain.CurrentDomain.SetData("settings", string.Join(";", s.Properties.Cast<SettingsProperty>().OrderBy(p => p.Name).Select(p => p.Name + "=" + s[p.Name])));
    }

    [Fact]
    public void ChoicesAndUntouchedSettingsComeBackAfterARestart()
    {
        // A new user's settings file, in a folder of the test's own.
        string home = Path.Combine(Path.GetTempPath(), "wm_settings_" + Guid.NewGuid().ToString("N"));
        string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME"), config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        try
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            // Mono saves nothing while the program's configuration carries a block of default user settings.
            Assert.DoesNotContain("<userSettings>", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WaveMon_Reader.exe.config")));
            InProgram(ChooseAndSave);
            Assert.Single(Directory.GetFiles(home, "user.config", SearchOption.AllDirectories));
            string expected = "AltitudeUnits=m;chartACFieldActivated=True;chartDCFieldActivated=True;chartEFieldActivated=True;chartEFieldAvgActivated=False;" +
                "chartHFieldActivated=True;chartHFieldAvgActivated=True;ChartLogarithmicScale=True;dateFormat=yyyy/MM/dd;GpsFormat=DD_dddddd;languageCulture=;" +
                "lastFirmware_LF_Major=1;lastFirmware_LF_Minor=30;lastFirmware_RF_Major=1;lastFirmware_RF_Minor=30;timeFormat=HH:mm:ss;tobeRegistered=True;UI_Black=False;UpgradeRequired=True";
            Assert.Equal(expected, InProgram(ReadBack));
        }
        finally
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            try { Directory.Delete(home, true); } catch (Exception) { }
        }
    }

    [Fact]
    public void WindowInFrenchHasFrenchCaptionsAndMessages()
    {
        CultureInfo ui_culture = UiThread.Invoke(() => Thread.CurrentThread.CurrentUICulture), thread_default = CultureInfo.DefaultThreadCurrentUICulture;
        using (var dev = new BroadbandStandIn())
        {
            var ui = new ReaderWindow(dev.wavemon, "fr");
            try
            {
                Assert.Equal("Paramètres", ui.UI(() => ui.Get<ToolStripLabel>("toolStripLabelParameters").Text));
                Assert.Equal("Champ E moy.", ui.UI(() => ui.Get<CheckBox>("checkBoxChartSeriesEFieldAvg").Text));
                // The stand-in runs an older firmware than the shipped one: the update is offered
                // when the window is shown and again when the device's information arrives.
                var messages = new List<string>();
                Assert.True(DeviceStandIn.WaitFor(() => { messages.AddRange(ui.TakeMessages()); return messages.Count > 0; }, 30000), "no update offered");
                Assert.All(messages, m => Assert.Contains("Nouveau firmware disponible", m));
            }
            finally
            {
                ui.Close();
                ReaderWindow.settings["languageCulture"] = "";
                CultureInfo.DefaultThreadCurrentUICulture = thread_default;
                UiThread.Invoke(() => Thread.CurrentThread.CurrentUICulture = ui_culture);
            }
        }
    }
}
