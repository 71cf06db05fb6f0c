using System.Collections.Generic;
using AutoRip;
using Xunit;

namespace Tormera.Tests.AutoRip
{
    public unsafe class RecordingLimitsTest
    {
        static int Config(string key)
        {
            return Module1.fci()->GetInt(key, -1);
        }

        [Fact]
        public void OnlyWhatTheLicenceAllowsIsOfferedAndTheChoiceIsKept()
        {
            var model = (RadioDataModel)TestComponent.Get().GetBussinessLogic().DataModel;
            Assert.Equal(new List<string> { "Number of stations", "Bandwidth" }, model.LimitTypesDisplayList);
            Assert.Equal(new List<string> { "1 stations", "2 stations" }, model.LimitValuesDisplayList);

            model.LimitValueIndex = 0;
            Assert.Equal(1, Config("StationsLimit"));
            Assert.Equal(1, Config("StationsLimited"));
            model.LimitValueIndex = 2;
            Assert.Equal(0, model.LimitValueIndex);
            Assert.Equal(1, CRipperThreadManager.GetInstance()->stationsLimit);

            model.LimitTypeIndex = 1;
            Assert.Equal(1, Config("LimitType"));
            Assert.Contains("128 kbit/s", model.LimitValuesDisplayList);
            model.LimitValueIndex = model.LimitValuesDisplayList.IndexOf("128 kbit/s");
            Assert.Equal(128, Config("BandwidthLimit"));
            Assert.Equal(1, Config("BandwidthLimited"));
            Assert.Equal(0, Config("StationsLimited"));
            Assert.True(model.IsMinBandwidthOKForStartRipping());

            var limits = (BandwidthAndStationLimits)typeof(RadioDataModel).GetField("bsLimits", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(model);
            Module1.ShownMessages.Clear();
            Assert.True(limits.CheckIfStationBitrateIsOk(128, true));
            Assert.False(limits.CheckIfStationBitrateIsOk(192, true));
            Assert.Equal(new List<uint> { 1567 }, Module1.ShownMessages);
            Assert.False(limits.setCurrentLimitTypeIndex(5));

            model.LimitValueIndex = model.LimitValuesDisplayList.IndexOf("Unlimited");
            Assert.Equal(0, Config("BandwidthLimited"));
            Assert.True(limits.CheckIfStationBitrateIsOk(320, false));
            model.LimitTypeIndex = 0;
        }

        [Fact]
        public void AacIsRefusedWithoutLicence()
        {
            IRecTimersDataModel timers = TestComponent.Get().GetRecTimersDataModel();
            Assert.False(timers.IsAACAvailable(false));
            Assert.False(timers.EnbaleAcc());
        }
    }
}
