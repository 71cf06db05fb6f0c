/*
 * Tests static Module1 helpers that work on native structures through pointers: timers, OLE dates,
 * the rip mode helper, the radio list helper and the radio rip manager. Each test builds that
 * structure or raw memory itself and releases allocated memory or GC handles in finally blocks.
 * Helpers returning int use 1 for true and 0 for false.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using AutoRip;
using ManagedInterfaces;
using Xunit;

namespace Tormera.Tests.AutoRip
{
    public unsafe class Module1Test
    {
        /// <summary>
        /// Each pair gives a server stop code and the job stop code ConvertServerStopCode must
        /// return; 21 and 22 both give 3.
        /// </summary>
        [Theory]
        [InlineData(9, 2)]
        [InlineData(11, 1)]
        [InlineData(17, 5)]
        [InlineData(21, 3)]
        [InlineData(22, 3)]
        [InlineData(25, 4)]
        [InlineData(26, 6)]
        [InlineData(13, 8)]
        public void ServerStopCodesBecomeJobStopCodes(int serverStopCode, int jobStopCode)
        {
            Assert.Equal(jobStopCode, (int)Module1.ConvertServerStopCode((eServerStopCode)serverStopCode));
        }

        [Fact]
        public void RecordingTimerRunsItsStatesOnce()
        {
            CRecordingTimerManager* manager = CRecordingTimerManager.GetInstance();
            // The pointer returned by AddTimer is the one registered with the manager, so the job
            // and the Module1 calls all see the same native timer. It is deleted at the end so
            // later tests find the manager as before.
            CRecordingTimer* timer = manager->AddTimer(new CRecordingTimer { id = 91 });
            var job = new RipJobData { m_pUnmanagedOwner = timer };
            Assert.Equal(1, Module1.IsTimerIdle(timer));
            Assert.True(job.IsScheduled);

            // Beginning works only from idle, so the second call returns 0. The job reads StatusID
            // from its owner timer: 1 while running.
            Assert.Equal(1, Module1.TryBeginRecordingTimer(timer));
            Assert.Equal(0, Module1.TryBeginRecordingTimer(timer));
            Assert.Equal(1, Module1.IsTimerRunning(timer));
            Assert.Equal(1, job.StatusID);

            // Finishing succeeds only once, after which the job reports StatusID 3.
            Assert.Equal(1, Module1.TryFinishRecordingTimer(timer));
            Assert.Equal(0, Module1.TryFinishRecordingTimer(timer));
            Assert.Equal(1, Module1.IsTimerDone(timer));
            Assert.Equal(0, Module1.IsTimerRunning(timer));
            Assert.Equal(3, job.StatusID);
            manager->DeleteTimer(timer);
        }

        [Fact]
        public void TimerDatesBeforeTheEpochKeepTheirOrder()
        {
            // Both dates lie before the OLE date epoch, so their values are negative: -2.25 and
            // -1.75, with the time fraction added away from zero. The comparisons must still
            // follow calendar order.
            var earlier = new ATL.COleDateTime { m_dt = new DateTime(1899, 12, 28, 6, 0, 0).ToOADate() };
            var later = new ATL.COleDateTime { m_dt = new DateTime(1899, 12, 29, 18, 0, 0).ToOADate() };
            Assert.True(Module1.IsDateLess(&earlier, &later));
            Assert.False(Module1.IsDateLess(&later, &earlier));
            Assert.True(Module1.IsDateGreater(&later, &earlier));
        }

        [Fact]
        public void RipModeFlagsFollowTheChosenMode()
        {
            // A zeroed 256-byte block acts as the helper structure; the test reads the value
            // SetGenreRipMode stores as an int at byte offset 232.
            IntPtr buffer = Marshal.AllocHGlobal(256);
            try
            {
                for (int i = 0; i < 256; i++)
                    Marshal.WriteByte(buffer, i, 0);
                var helper = (CRipModeUIHelper*)buffer;
                Module1.SetGenreRipMode(helper, 7);
                Assert.Equal(1, Module1.IsRipModePrimary(helper));
                Assert.Equal(7, *(int*)(buffer + 232));

                // Each setter changes which of primary, secondary and tertiary reports 1; choosing
                // the wishlist mode clears primary.
                Module1.SetWishlistRipMode(helper, 5);
                Assert.Equal(1, Module1.IsRipModeTertiary(helper));
                Assert.Equal(0, Module1.IsRipModePrimary(helper));

                Module1.ApplyRipModeOther(helper);
                Assert.Equal(1, Module1.IsRipModeSecondary(helper));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        [Fact]
        public void StationIndexIsFoundInTheRadioItems()
        {
            var items = new Collection<IRadioItem> { new Station { ServerID = 10 }, new Station { ServerID = 20 } };
            // The collection reaches native code as a GC handle stored in an int field.
            // FindIndexByServerId resolves it and returns the item's position, or -1 when no item
            // has the id, including -1 itself.
            GCHandle handle = GCHandle.Alloc(items);
            try
            {
                var helper = new CRipperListHelper { m_radioItems_ = (int)GCHandle.ToIntPtr(handle) };
                Assert.Equal(1, Module1.FindIndexByServerId(&helper, 20));
                Assert.Equal(0, Module1.FindIndexByServerId(&helper, 10));
                Assert.Equal(-1, Module1.FindIndexByServerId(&helper, 99));
                Assert.Equal(-1, Module1.FindIndexByServerId(&helper, -1));
            }
            finally
            {
                handle.Free();
            }
        }

        [Fact]
        public void RadioRipActionsStayOffWithoutLicence()
        {
            var handler = new AllActionsActivityStatesHandler();
            var provider = new TabIconStatesProvider(handler);
            var master = new TormeraActionsMaster(provider);
            // Both handles start with a null target; RegisterRadioRipActions places the created
            // action in the active handle's target.
            GCHandle active = GCHandle.Alloc(null), passive = GCHandle.Alloc(null);
            try
            {
                var manager = new CRadioRipManager { m_hActiveAction = GCHandle.ToIntPtr(active), m_hPassiveAction = GCHandle.ToIntPtr(passive) };
                // One active recording is counted and the feature reports active. Without a
                // licence for the Radio category, the tab LED stays off and Stop All stays
                // disabled.
                manager.m_activeRecordings.m_nCount = 1;
                Module1.RegisterRadioRipActions(&manager, master);
                Assert.IsAssignableFrom<ITormeraAction>(active.Target);

                Module1.EnableRadioRipFeature(&manager, InternetMediaFeature.RadioRip);
                Assert.True(Module1.IsRadioRipActive(&manager));
                Assert.False(Module1.IsRadioRipCategoryEnabled(&manager, MetaWebCategory.Radio));
                Assert.Equal(ELedState.LEDSTATE_OFF, provider.getTabIconStates(ETabButtonsSelection.Radio).LedState);
                Assert.False(handler.IsStopAllEnabled);
            }
            finally
            {
                active.Free();
                passive.Free();
            }
        }
    }
}
