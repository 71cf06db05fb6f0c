/*
 * Tests the recording timer data model. Each RipJobData wraps a native timer added to the shared
 * CRecordingTimerManager and reads its status and dates from that timer. Deleting through
 * RecTimersManager removes the native timer, so SaveRecordingList writes only surviving timers,
 * one line each starting with the timer id. A second test looks up stations registered in
 * CServerMap.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using ATL;
using AutoRip;
using Xunit;

namespace Tormera.Tests.AutoRip
{
    public unsafe class RecordingTimersTest
    {
        [Fact]
        public void TimersAreListedDeletedAndSaved()
        {
            IRecTimersDataModel model = TestComponent.Get().GetRecTimersDataModel();
            CRecordingTimerManager* manager = CRecordingTimerManager.GetInstance();
            DateTime start = new DateTime(2026, 12, 24, 20, 0, 0);
            // Timer state 0 with a start date gives status 0; state 3 with stop code 9 gives
            // status 4 for the failed job.
            var scheduled = new RipJobData { m_pUnmanagedOwner = manager->AddTimer(new CRecordingTimer { id = 71, state = 0, start = start.ToOADate() }), StartDate = start, EndDate = start.AddMinutes(90), ServerName = "Jazz FM" };
            var failed = new RipJobData { m_pUnmanagedOwner = manager->AddTimer(new CRecordingTimer { id = 72, state = 3, stopCode = 9 }) };
            ((RecTimersDataModel)model).AddRipJob(scheduled);
            ((RecTimersDataModel)model).AddRipJob(failed);

            Assert.Equal(TimeSpan.FromMinutes(90), scheduled.Duration);
            Assert.Equal("Jazz FM", scheduled.ServerName);
            Assert.Equal(0, scheduled.StatusID);
            Assert.Equal(4, failed.StatusID);
            // The conversion back from a COleDateTime pointer must keep the 30 seconds exactly.
            COleDateTime oleDate = new COleDateTime { m_dt = start.AddSeconds(30).ToOADate() };
            Assert.Equal(start.AddSeconds(30), RipJobData.OleDateTimeToDateTime(&oleDate));
            // IsJobNew is true with no selection and with the scheduled job selected, but false
            // once the failed job is selected.
            Assert.True(model.IsJobNew);
            model.CurrentSelectedJob = scheduled;
            Assert.True(model.IsJobNew);
            model.CurrentSelectedJob = failed;
            Assert.False(model.IsJobNew);

            Assert.True(model.RecTimersManager.DeleteRecordingTimers(new ObservableCollection<IRecordingTimer> { failed }));
            model.RecTimersManager.SaveRecordingList();
            string[] saved = File.ReadAllLines(CRecordingTimerManager.TimersFilePath);
            Assert.Contains(saved, line => line.StartsWith("71 "));
            Assert.DoesNotContain(saved, line => line.StartsWith("72 "));
            ((RecTimersDataModel)model).RemoveRipJob(failed);
            Assert.Equal(new[] { scheduled }, model.RecTimerList);
        }

        [Fact]
        public void StationsOfTheMapAreLookedUp()
        {
            IRecTimersDataModel model = TestComponent.Get().GetRecTimersDataModel();
            CServerMap.GetInstance()->AddServer(501, "AAC Radio", CSHServerInfo.StreamType.eTypeAAC, 96);
            CServerMap.GetInstance()->AddServer(502, "Classic MP3", CSHServerInfo.StreamType.eTypeEncodedOGG, 128);

            IServerInfo aac = model.GetServer(501);
            // An AAC stream reports "AAC", the Ogg-encoded one reports "MP3", and ToString gives
            // the station name. The unregistered id 599 yields null and is not AAC.
            Assert.Equal("AAC", aac.ServerType);
            Assert.Equal("AAC Radio", aac.ToString());
            Assert.Equal("MP3", model.GetServer(502).ServerType);
            Assert.Null(model.GetServer(599));
            Assert.True(model.IsAACServer(501));
            Assert.False(model.IsAACServer(502));
            Assert.False(model.IsAACServer(599));
            model.ServerList.Add(aac);
            model.ClearServerList();
            Assert.Empty(model.ServerList);
            // Only checked to run without throwing for an id no timer has.
            model.OnDbClickRecTimer("{guid}");
        }
    }
}
