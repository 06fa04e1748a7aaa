using System;
using GeoLoc;
using Physics;
using Report.Format;
using Xunit;

namespace Tests
{
    public class PhysicsGeoCorporateTests
    {
        // The CSV export formats positions as the report spec does: a DefaultFormatter holding
        // the GPS format setting text and a GPSFormatProvider.
        [Fact]
        public void CoordinatesFollowTheGpsFormatSettingAndDirection()
        {
            Latitude lat = new Latitude(-33.8688);
            Longitude lon = new Longitude(-3.70379);
            Assert.Equal(Latitude.Direction.S, lat.direction);
            Assert.Equal(Longitude.Direction.E, new Longitude(0).direction);

            Assert.Equal("33.868800 S", new DefaultFormatter("DD_dddddd", new GPSFormatProvider()).Format(lat));
            Assert.Equal("33 52.1280 S", new DefaultFormatter("DD_MM_mmmm", new GPSFormatProvider()).Format(lat));
            Assert.Equal("3 42 13.6 W", new DefaultFormatter("DD_MM_SS_s", new GPSFormatProvider()).Format(lon));
            // An unknown setting text falls back to decimal degrees.
            Assert.Equal("3.703790 W", new DefaultFormatter("bogus", new GPSFormatProvider()).Format(lon));
        }

        [Fact]
        public void FieldValueConvertsBetweenUnitsAndRejectsInvalidUnit()
        {
            // 100 uW/cm2 is 1 W/m2, i.e. sqrt(377) V/m in free space.
            FieldValue v = FieldValue.NewSample(100, 0, 0, 100, FieldUnits.Units.uW_cm2, EmData.DetectorType.Rms, EmData.Filtering.Variable);
            Assert.IsType<FieldValueE>(v);
            Assert.True(v.ConvertToUnit(FieldUnits.Units.V_m));
            Assert.Equal(Math.Sqrt(377), v.total, 6);
            Assert.Equal(EmData.Magnitude.FieldStrength, v.magnitude);
            // Power-density percent is strength percent squared over 100.
            Assert.Equal(25, FieldUnits.convertFieldFromDefaultUnit(50, FieldUnits.Units.E_power_density_percent));
            // A relative power density is not compared with an absolute one (377 W/m2 is 377 V/m).
            FieldValue percent = FieldValue.NewSample(377, 0, 0, 377, FieldUnits.Units.E_power_density_percent, EmData.DetectorType.Rms, EmData.Filtering.Variable);
            FieldValue absolute = FieldValue.NewSample(377, 0, 0, 377, FieldUnits.Units.W_m2, EmData.DetectorType.Rms, EmData.Filtering.Variable);
            Assert.False(percent == absolute);
            Assert.Throws<ArgumentException>(() => percent < absolute);

            Assert.Equal("Unknown unit", FieldUnits.GetUnitString(FieldUnits.Units.Invalid));
            Assert.Throws<ArgumentException>(() => FieldValue.NewSample(1, 1, 0, 0, FieldUnits.Units.Invalid, EmData.DetectorType.Rms, EmData.Filtering.Variable));
        }

        // The restricted-access form sets its icon and carousel images from these classes.
        [Fact]
        public void CorporateResourcesLoad()
        {
            Assert.NotNull(Corporate.Bravevik_resources.icon_white_bck);
            Assert.NotNull(Corporate.general_resources.wpf40);
        }

        // The reader's settings page reads its interval and threshold boxes through value.
        [Fact]
        public void IntTextBoxValueFallsBackToDefault()
        {
            using (GuiControls.IntTextBox box = new GuiControls.IntTextBox())
            {
                box.DefautValue = 25;
                box.Text = "3600";
                Assert.Equal(3600, box.value);
                box.Text = "12a";
                Assert.Equal(25, box.value);
                box.value = 10;
                Assert.Equal("10", box.Text);
            }
        }
    }
}
