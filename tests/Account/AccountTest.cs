using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BelsaTra.License;
using BelsaTra.License.BuyNow;
using AutoTag;
using ManagedInterfaces;
using Xunit;

namespace Tormera.Tests.Account
{
    public class AccountTest
    {
        /// <summary>
        /// Records the username of each account it is told about, or "(anonymous)" when Username is
        /// null.
        /// </summary>
        class Listener : ITormeraAccountChangesListener
        {
            public readonly List<string> accounts = new List<string>();
            public void OnAccountChanged(ITormeraLoginAccount account) { accounts.Add(account.Username ?? "(anonymous)"); }
        }

        [Fact]
        public unsafe void StoredAccountIsReadBackAtTheNextStart()
        {
            TestSettings.Use();
            // Removes any account stored by an earlier run, so the first TormeraLogin starts in
            // LOGIN_OFFLINE.
            File.Delete(TormeraLogin.AccountFilePath);
            var validator = new FeaturesValidator((IAudialsFeatures*)IRSLicenseManager.Instance());
            var login = new TormeraLogin(validator.OnLoginStateChanged);
            Assert.Equal(EnumLoginState.LOGIN_OFFLINE, login.getDataModel().LoginState);
            var listener = new Listener();
            login.RegisterAccountChangesListener(listener);

            login.LogIn("anna", "secret");

            Assert.Equal(new List<string> { "anna" }, listener.accounts);
            ITormeraLoginAccount account = new TormeraLogin(validator.OnLoginStateChanged).getCurrentAccount();
            Assert.Equal("anna", account.Username);
            Assert.Equal("Authorization: Basic YW5uYTpzZWNyZXQ=", account.AuthenticationHeader);

            // This third instance reports logged and the name without any LogIn call, so the
            // stored login carries over to the next start.
            var next = new TormeraLogin(validator.OnLoginStateChanged);
            Assert.Equal(EnumLoginState.logged, next.getDataModel().LoginState);
            Assert.Equal("anna", next.getDataModel().LoginedUsername);
            // The listener is removed before LogOut, so Assert.Single proves that only the login
            // change was recorded.
            login.UnregisterAccountChangesListener(listener);
            login.LogOut();
            Assert.Single(listener.accounts);
            Assert.Equal(EnumLoginState.LOGIN_OFFLINE, new TormeraLogin(validator.OnLoginStateChanged).getDataModel().LoginState);
        }

        /// <summary>
        /// A name is invalid when it is empty, null, ends in a dot, or contains ':', '\' or '/'. A
        /// dot inside the name is allowed.
        /// </summary>
        [Theory]
        [InlineData("anna", true)]
        [InlineData("anna.b", true)]
        [InlineData("", false)]
        [InlineData(null, false)]
        [InlineData("anna.", false)]
        [InlineData("a:b", false)]
        [InlineData("a\\b", false)]
        [InlineData("a/b", false)]
        public void UsernamesAreCheckedAsWritten(string username, bool valid)
        {
            TestSettings.Use();
            Assert.Equal(valid, new TormeraLogin(null).isValidUsername(username));
        }

        [Fact]
        public unsafe void PaidFeaturesStayRefusedAndBuyNowIsAsked()
        {
            // The native callbacks live on this frame's stack. The wrapper gets their address, and
            // ChangeView writes currentView there.
            IBuyNowCallbacks* callbacks = stackalloc IBuyNowCallbacks[1];
            int asked = 0;
            CheckLicenseHandler count = () => { asked++; return false; };
            BuyNowInterface.CheckLicense += count;
            using (var buyNow = new BuyNowWrapper(callbacks))
            {
                var validator = new FeaturesValidator((IAudialsFeatures*)IRSLicenseManager.Instance());
                validator.OnLoginStateChanged(true);
                // With false, the refused feature asks nothing. With true, it raises CheckLicense
                // once.
                Assert.False(validator.isFeatureAllowed(EnumAudialsFeatures.ENCODE_AAC_ALLOWED, false));
                Assert.Equal(0, asked);
                Assert.False(validator.isFeatureAllowed(EnumAudialsFeatures.ENCODE_AAC_ALLOWED, true));
                Assert.Equal(1, asked);

                Assert.False(BuyNowInterface.RaiseRegisterLicense("0000-1111"));
                BuyNowInterface.RaiseChangeView(3);
                Assert.Equal(3, callbacks->currentView);
                Assert.Equal(BuyNowInterface.BuyNowButtonCaption, buyNow.BuyNowButtonCaption);
                Assert.Equal(BuyNowInterface.BuyNowButtonTooltip, buyNow.BuyNowButtonTooltip);
            }
            BuyNowInterface.CheckLicense -= count;
            // The wrapper is disposed by now, so this view change no longer reaches the callbacks,
            // which keep 3.
            BuyNowInterface.RaiseChangeView(4);
            Assert.Equal(3, callbacks->currentView);
        }

        [Fact]
        public void CoverIsFetchedFromTheCoverServer()
        {
            string folder = Path.Combine(TestSettings.Folder, "covers");
            Directory.CreateDirectory(folder);
            byte[] image = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
            File.WriteAllBytes(Path.Combine(folder, "B000002UAL.jpg"), image);
            using (var server = new CoverServer(folder))
            {
                TestSettings.Set("Covers", "CoverUrl", server.CoverUrl);
                var covers = new Dictionary<string, byte[]>();
                CoverResultDelegate deliver = (id, cover) => covers[id] = cover;

                // Each cover is delivered before the call returns. An ID with no file is delivered
                // as null, and reading covers for it would throw if the delegate were never
                // called.
                new GetCoverHelper("B000002UAL", deliver).DoWorkOnThread(null, null);
                new GetCoverHelper("B0UNKNOWN0", deliver).DoWorkOnThread(null, null);

                Assert.Equal(image, covers["B000002UAL"]);
                Assert.Null(covers["B0UNKNOWN0"]);
            }
        }
    }
}
