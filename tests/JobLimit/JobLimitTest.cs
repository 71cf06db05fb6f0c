/*
 * Tests JobLimitBussinessLogic, which ends a job after a chosen number of tracks, an amount of
 * data, a number of minutes, or at a clock hour. Each logic works on a settings file with a fresh
 * GUID name, so tests share no saved choice. Two logics created in one test over the same file do
 * see each other's saved choice. Choose selects the type and value from the model's offered lists
 * and then starts the limit.
 */
using System;
using System.IO;
using JobLimit;
using ManagedInterfaces;
using SyvoNix;
using Xunit;

namespace Tormera.Tests.JobLimit
{
    public unsafe class JobLimitTest
    {
        readonly string settingsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");

        JobLimitBussinessLogic Create()
        {
            var interfaces = new TormeraInterfaces();
            // The native config opened from the file is wrapped and handed over through
            // interfaces; the logic reads and saves its choice there.
            interfaces.m_pZenraZo = new ZenraZo.ZenraZo(new IntPtr(RSConfig.Open(settingsFile)));
            return new JobLimitBussinessLogic(null, interfaces);
        }

        static void Choose(JobLimitBussinessLogic logic, eJobType type, int value, int minutes = 0)
        {
            IJobLimitDataModel model = logic.getJobLimitDataModel();
            // Find returns null when no offered item matches, so test values must be among those
            // offered.
            model.CurrentJobTypeItem = model.JobTypesDisplayList.Find(t => t.JobType == type);
            model.CurrentJobDataItem = model.JobDataDisplayList.Find(d => d.ItemValue == value);
            if (type == eJobType.eAtClock)
                model.CurrentJobDataMinuteItem = model.JobDataMinutesList.Find(d => d.ItemValue == minutes);
            logic.StartJobLimit();
        }

        [Fact]
        public void StopsAfterTheChosenNumberOfTracks()
        {
            JobLimitBussinessLogic logic = Create();
            Choose(logic, eJobType.eTrackCount, 5);
            // Four of five tracks gives 4/5 = 80 percent with one track left. Data increments do
            // not count toward a track limit, and three more tracks make 7 of 5, reported as
            // finished at 100.
            for (int i = 0; i < 4; i++)
                logic.IncrementTrackCount(1);
            Assert.False(logic.IsJobFinished());
            Assert.Equal(80, logic.getJobCurrentState().JobProgress);
            Assert.Equal("1 tracks left", logic.getJobCurrentState().JobText);
            logic.IncrementData(100);
            logic.IncrementTrackCount(3);
            Assert.True(logic.IsJobFinished());
            Assert.Equal(100, logic.getJobCurrentState().JobProgress);
        }

        [Theory]
        [InlineData(eJobType.eDataAmount, 20, 15, 75, "5 MB left")]
        [InlineData(eJobType.eInMinutes, 10, 300, 50, "00:05:00 left")]
        public void StopsAfterDataAmountOrMinutes(eJobType type, int value, int increment, int progress, string text)
        {
            JobLimitBussinessLogic logic = Create();
            Choose(logic, type, value);
            logic.IncrementTrackCount(1);
            if (type == eJobType.eDataAmount)
                logic.IncrementData(increment);
            else
                logic.IncrementSeconds(increment);
            Assert.Equal(progress, logic.getJobCurrentState().JobProgress);
            Assert.Equal(text, logic.getJobCurrentState().JobText);
            Assert.True(logic.getJobCurrentState().IsJobActive);
        }

        [Fact]
        public void AtClockCountsDownToTheChosenTime()
        {
            JobLimitBussinessLogic logic = Create();
            DateTime at = DateTime.Now.AddHours(2);
            Choose(logic, eJobType.eAtClock, at.Hour, 0);
            // The expected wait runs from now to the chosen whole hour on at's date. The range
            // allows one second early and up to 61 seconds late.
            double expected = (at.Date.AddHours(at.Hour) - DateTime.Now).TotalSeconds;
            logic.IncrementSeconds(0);
            TimeSpan left = TimeSpan.Parse(logic.getJobCurrentState().JobText.Replace(" left", ""));
            Assert.InRange(left.TotalSeconds, expected - 1, expected + 61);
            Assert.True(logic.IsJobRunning);
        }

        [Fact]
        public void ChoiceIsKeptInTheSettings()
        {
            JobLimitBussinessLogic logic = Create();
            Choose(logic, eJobType.eAtClock, 5, 30);
            ((IDisposable)logic.getJobLimitDataModel()).Dispose();

            IJobLimitDataModel model = Create().getJobLimitDataModel();
            Assert.Equal(eJobType.eAtClock, model.CurrentJobTypeItem.JobType);
            Assert.Equal(5, model.CurrentJobDataItem.ItemValue);
            Assert.Equal(30, model.CurrentJobDataMinuteItem.ItemValue);
        }

        [Fact]
        public void NoJobChosenReportsNoRunningJob()
        {
            JobLimitBussinessLogic logic = Create();
            IJobLimitDataModel model = logic.getJobLimitDataModel();
            // With no job started, the model shows a track count of 5 by default, increments have
            // no effect, and the running type is eNoJob.
            Assert.Equal(eJobType.eTrackCount, model.CurrentJobTypeItem.JobType);
            Assert.Equal(5, model.CurrentJobDataItem.ItemValue);
            Assert.Null(model.JobDataMinutesList);
            logic.IncrementTrackCount(1);
            Assert.False(logic.IsJobRunning);
            Assert.False(logic.IsJobFinished());
            Assert.Equal(eJobType.eNoJob, logic.GetRunningJobType());

            Choose(logic, eJobType.eTrackCount, 10);
            // StopJobLimit ends the started job, so it no longer reports running or active.
            logic.StopJobLimit();
            Assert.False(logic.IsJobRunning);
            Assert.False(logic.getJobCurrentState().IsJobActive);
        }
    }
}
