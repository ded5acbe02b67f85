/*
 * Tests the static TelegramCore client with MSTest: every test that has a body connects first,
 * either directly or through ConnectTest, and may then call one more operation. Exceptions are
 * reported with Assert.Fail and their message, except in RefreshContactsTest.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using Calbevan.Telegram.Core;

namespace Calbevan.Telegram.Core.Tests
{
    [TestClass()]
    public class TelegramCoreTests
    {
        [TestMethod()]
        public void TelegramCoreTest()
        {

            try
            {
                // Connect and Dispose run in one try, so an exception from either fails the test.
                Core.TelegramCore.Connect();
                Core.TelegramCore.Dispose();
            }
            catch (Exception ex)
            {
                // Assert.Fail raises its own exception, which ends the test with the caught
                // message.
                Assert.Fail(ex.Message);
                throw ex;
            }
        }

        [TestMethod()]
        public void ConnectTest()
        {


            try
            {
                TelegramCore.Connect();
            }
            catch (Exception ex)
            {
                Assert.Fail(ex.Message);
                throw ex;
            }
        }

        [TestMethod()]
        public void getChatIDTest()
        {
        }

        [TestMethod()]
        public void RefreshContactsTest()
        {
            // Reuses ConnectTest as setup, so a failed connect fails this test there.
            this.ConnectTest();
            try
            {
                // The empty catch swallows any exception here, so only the connect step can fail
                // this test.
                Core.TelegramCore.RefreshContacts();
            }
            catch
            {
            }
        }

        [TestMethod()]
        public void sendMessageTest()
        {
        }
        [TestMethod()]
        public void sendMessageTest1()
        {
        }
        [TestMethod()]
        public void MainTest()
        {
        }
        [TestMethod()]
        public void SendAuthPhoneNumberTest()
        {
        }

        [TestMethod()]
        public void SendAuthCodeTest()
        {
        }

        [TestMethod()]
        public void SendAuthPasswordTest()
        {
        }

        [TestMethod()]
        public void LogOutTest()
        {
            try 
            {
            // A failed connect arrives here as ConnectTest's assertion exception and is reported
            // again with its message.
            this.ConnectTest();
            Core.TelegramCore.LogOut();
            }
            catch(Exception ex)
            {
                Assert.Fail(ex.Message);
            }
        }

        [TestMethod()]
        public void CloseTest()
        {
            try
            {
                ConnectTest();
                Core.TelegramCore.Close();
            }
            catch (Exception ex)
            {
                Assert.Fail(ex.Message);
            }
        }
    }
}
