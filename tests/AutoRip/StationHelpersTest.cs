/*
 * Tests helpers of the shared RadioBussinessLogic that start and stop playing and ripping through
 * the native CRipperThreadManager, plus page state held by RadioDataModel. Counters on the
 * singleton are read before each action because other tests change them too.
 */
using System.Collections.Generic;
using AutoRip;
using Xunit;

namespace Tormera.Tests.AutoRip
{
    public unsafe class StationHelpersTest
    {
        [Fact]
        public void StationListRipsAreStopped()
        {
            var logic = (RadioBussinessLogic)TestComponent.Get().GetBussinessLogic();
            // The ServerList points at stack memory that stays valid only inside this method,
            // which covers the call using it.
            int* ids = stackalloc int[] { 11, 12, 13 };
            var list = new ServerList { nCount = 3, data = ids };
            int stopped = CRipperThreadManager.GetInstance()->stoppedRips;
            // Each id in the list causes one stop, so the counter rises by exactly nCount, here 3.
            logic.getServerInfoOperationManager().StopServerListRip(&list, eServerStopCode.eStopByUser);
            Assert.Equal(stopped + 3, CRipperThreadManager.GetInstance()->stoppedRips);

            CServerMap.GetInstance()->AddServer(601, "Rock FM", CSHServerInfo.StreamType.eTypeMPEG3, 128);
            Assert.True(logic.PlayItem(new Station { ServerID = 601 }));
            Assert.Equal(601, CRipperThreadManager.GetInstance()->playingServerId);
            // An id of -1 stops whatever is playing, and the playing id returns to 0.
            logic.getServerInfoOperationManager().StopServerPlay(-1);
            Assert.Equal(0, CRipperThreadManager.GetInstance()->playingServerId);
            // A station absent from the server map cannot be played.
            Assert.False(logic.PlayItem(new Station { ServerID = 699 }));

        }

        [Fact]
        public void PageStateIsKeptAsTheNativePageSetsIt()
        {
            var model = (RadioDataModel)TestComponent.Get().GetBussinessLogic().DataModel;
            model.StatusCounters.setStationsCount(7);
            Assert.Equal(7, model.StatusCounters.StationsCount);
            model.RippingButtonState = EnumRippingButtonState.RippingButtonStateCancel;
            // Setting Rip after Cancel reads back as START_RIPPING.
            model.RippingButtonState = EnumRippingButtonState.RippingButtonStateRip;
            Assert.Equal(EnumRippingButtonState.START_RIPPING, model.RippingButtonState);
            // Links are read by position, so with two links the third url slot reads as the empty
            // string.
            model.SocialRadioLinks = new List<ISocialRadioLink> { new SocialRadioLink("One", "http://one.example/"), new SocialRadioLink("Two", "http://two.example/") };
            Assert.Equal("Two", model.SocialRadioName2);
            Assert.Equal("", model.SocialRadioUrl3);
        }

        [Fact]
        public void LicenceColumnFollowsTheSetting()
        {
            TestSettings.Set("AutoRip", "StationLicenseInfo", "1");
            Assert.True(new StationProposalsDataModel().IsLicenseColumnVisible);
            TestSettings.Set("AutoRip", "StationLicenseInfo", "0");
            Assert.False(new StationProposalsDataModel().IsLicenseColumnVisible);
        }
    }
}
