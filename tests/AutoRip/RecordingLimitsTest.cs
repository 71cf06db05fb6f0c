/*
 * Tests the recording limit choices of RadioDataModel and the AAC check, using the shared test
 * component with no licence. Only the limits the licence allows are offered. Each accepted choice
 * is mirrored into the native CRipperThreadManager and the AutoRip config.
 */
using System.Collections.Generic;
using AutoRip;
using Xunit;

namespace Tormera.Tests.AutoRip
{
    public unsafe class RecordingLimitsTest
    {
        /// <summary>
        /// Returns -1 when the config has no such key.
        /// </summary>
        static int Config(string key)
        {
            return Module1.GetAutoRipConfig()->GetInt(key, -1);
        }

        [Fact]
        public void OnlyWhatTheLicenceAllowsIsOfferedAndTheChoiceIsKept()
        {
            var model = (RadioDataModel)TestComponent.Get().GetBussinessLogic().DataModel;
            CRipperThreadManager* ripper = CRipperThreadManager.GetInstance();
            Assert.Equal(new List<string> { "Number of stations", "Bandwidth" }, model.LimitTypesDisplayList);
            Assert.Equal(new List<string> { "1 stations", "2 stations" }, model.LimitValuesDisplayList);
            Assert.Equal(0, ripper->limitType);
            // Value index i stands for a limit of i + 1 stations.
            Assert.Equal(model.LimitValueIndex + 1, ripper->stationsLimit);

            model.LimitValueIndex = 0;
            Assert.Equal(1, Config("StationsLimit"));
            Assert.Equal(1, Config("StationsLimited"));
            // Index 2 lies beyond the two offered values, so the model falls back to index 0 and
            // the ripper limit stays 1.
            model.LimitValueIndex = 2;
            Assert.Equal(0, model.LimitValueIndex);
            Assert.Equal(1, ripper->stationsLimit);

            int licenceChecks = 0;
            BelsaTra.License.BuyNow.CheckLicenseHandler check = () => { licenceChecks++; return false; };
            // Choosing the bandwidth limit asks the licence exactly once through this event. The
            // handler answers false, so the choice reverts to the number of stations and the
            // ripper and config keep the station limit. The handler is removed at once so later
            // tests are not affected.
            BelsaTra.License.BuyNow.BuyNowInterface.CheckLicense += check;
            model.LimitTypeIndex = 1;
            BelsaTra.License.BuyNow.BuyNowInterface.CheckLicense -= check;
            Assert.Equal(1, licenceChecks);
            Assert.Equal(0, model.LimitTypeIndex);
            Assert.Equal(0, ripper->limitType);
            Assert.Equal(1, ripper->stationsLimit);
            Assert.NotEqual(1, Config("LimitType"));
            Assert.True(model.IsMinBandwidthOKForStartRipping());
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
