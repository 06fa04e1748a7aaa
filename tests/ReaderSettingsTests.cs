using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

/// <summary>The Reader's user settings across a restart, and its window in another language (PLAN §4, 10-12).</summary>
[Collection(DeviceStandIn.COLLECTION)]
public class ReaderSettingsTests
{
    [Fact]
    public void ChoicesAndUntouchedSettingsAreAllWrittenToTheSettingsFile()
    {
        // Mono saves nothing while the program's configuration carries a block of default user settings.
        Assert.DoesNotContain("<userSettings>", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WaveMon_Reader.exe.config")));
        // A new user's first start: some choices are made and saved, the other settings are not touched.
        string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME"), home = Path.Combine(Path.GetTempPath(), "wm_settings_" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
        var s = (ApplicationSettingsBase)Activator.CreateInstance(ReaderWindow.settings.GetType());
        s["dateFormat"] = "yyyy/MM/dd";
        s["UI_Black"] = false;
        s["ChartLogarithmicScale"] = true;
        s.Save();
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
        string file = Assert.Single(Directory.GetFiles(home, "user.config", SearchOption.AllDirectories));
        var saved = XDocument.Load(file).Descendants(s.GetType().FullName).Single().Elements("setting")
            .ToDictionary(e => (string)e.Attribute("name"), e => (string)e.Element("value"));
        foreach (SettingsProperty p in s.Properties)
            Assert.Equal(p.Name + "=" + s[p.Name], p.Name + "=" + saved[p.Name]);
        Assert.Equal("yyyy/MM/dd", saved["dateFormat"]);
        Directory.Delete(home, true);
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
