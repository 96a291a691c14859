/*
 * Checks that the config controller writes its defaults to config.dat on the first start and reads
 * set values back after a reset. It falls back to defaults when the file has no entries or is not
 * JSON, and it pushes values into a slider and a toggle. An unknown name returns 666 and logs an
 * error.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Dalvavex.Tests
{
    public class SettingsTests : EngineTest
    {
        /// <summary>
        /// Recreated by every StartConfig call, so after a reset the values asserted on them come
        /// from config.dat, not from the previous run.
        /// </summary>
        ConfigEntity music;
        ConfigEntity grid;

        /// <summary>
        /// Builds the config object with both entities plus any extra controls, then steps once so
        /// the file is read or written before the asserts.
        /// </summary>
        void StartConfig(System.Action controls = null)
        {
            music = Entity("MusicVolume", 0.3f);
            grid = Entity("ShowGrid", 0, true);
            grid.configEntityType = ConfigEntityType.Bool;
            Engine.Build(() =>
            {
                Make<ConfigController>("Config").configEntities = new[] { music, grid };
                controls?.Invoke();
            });
            Engine.Step();
        }

        [Fact]
        public void DefaultsAreWrittenOnTheFirstStartAndASetValueIsReadBackOnTheNext()
        {
            StartConfig();
            Assert.Contains("\"MusicVolume\"", File.ReadAllText(dataPath + "/config.dat"));
            Assert.Equal(0.3f, ConfigController.GetConfigEntityFloatValue("MusicVolume"));

            ConfigController.SetConfigEntityFloatValue("MusicVolume", 0.8f);
            ConfigController.SetConfigEntityBoolValue("ShowGrid", false);
            Engine.Reset();
            StartConfig();

            Assert.Equal(0.8f, music.EntityFloat);
            Assert.False(ConfigController.GetConfigEntityBoolValue("ShowGrid"));
            // A file with an empty list leaves ShowGrid at its default of true, even though false
            // was saved before.
            File.WriteAllText(dataPath + "/config.dat", "{\"config_List\":[]}");
            Engine.Reset();
            StartConfig();
            Assert.True(grid.EntityBool);
        }

        [Fact]
        public void AConfigDatThatIsNotJsonGivesTheDefaultsWhichReachTheirControlsAndAnUnknownNameLogsAnError()
        {
            File.WriteAllText(dataPath + "/config.dat", "not json");
            Slider slider = null;
            Toggle toggle = null;
            StartConfig(() =>
            {
                slider = Make<Slider>("MusicSlider");
                slider.gameObject.AddComponent<GetConfigValueController>().configEntity = music;
                toggle = Make<Toggle>("GridToggle");
                toggle.gameObject.AddComponent<GetConfigValueController>().configEntity = grid;
            });

            Assert.Equal(0.3f, slider.value);
            Assert.True(toggle.isOn);
            Assert.Contains("\"MusicVolume\"", File.ReadAllText(dataPath + "/config.dat"));
            // An unknown name gives 666 instead of throwing, and the error is logged.
            Assert.Equal(666, ConfigController.GetConfigEntityFloatValue("Unknown"));
            Assert.Contains("Error: ConfigEntity in givenName not found!", Log);
        }
    }
}
