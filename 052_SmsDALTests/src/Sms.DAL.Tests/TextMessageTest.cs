/*
 * Exercises TextAndVoiceMessage.OperationSaveToQueue through a Pex parameterized test and one
 * generated concrete case. The PexMethod receives a non-null target and calls the operation.
 * ArgumentException (and its subtypes) and InvalidOperationException thrown from the type under
 * test count as accepted outcomes rather than failures. The generated case pins every property to
 * false, zero or null, routes the message through the parameterized method, and then asserts each
 * property still holds exactly those values.
 */
using Microsoft.Pex.Framework;
using Microsoft.Pex.Framework.Generated;
using Microsoft.Pex.Framework.Validation;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;

namespace Sms.DAL.Tests
{
    /// <summary>This class contains parameterized unit tests for TextAndVoiceMessage</summary>
    [PexClass(typeof(TextAndVoiceMessage))]
    [PexAllowedExceptionFromTypeUnderTest(typeof(ArgumentException), AcceptExceptionSubtypes = true)]
    [PexAllowedExceptionFromTypeUnderTest(typeof(InvalidOperationException))]
    [TestClass]
    public class TextAndVoiceMessageTest
    {
        /// <summary>Test stub for OperationSaveToQueue()</summary>
        [PexMethod]
        public void OperationSaveToQueue([PexAssumeUnderTest]TextAndVoiceMessage target)
        {
            // This single call is the whole body, so Pex explores only the paths inside
            // OperationSaveToQueue for whatever target state it generates.
            target.OperationSaveToQueue();
        }

        /// <summary>
        /// This is a concrete MSTest case recorded from Pex exploration, and it runs without Pex
        /// generating new inputs.
        /// </summary>
        [TestMethod]
        [PexGeneratedBy(typeof(TextAndVoiceMessageTest))]
        public void OperationSaveToQueue707()
        {
            // Every property is assigned explicitly, even where a fresh object might already hold
            // that value, so the input does not depend on constructor defaults.
            TextAndVoiceMessage message = new TextAndVoiceMessage();
            message.Checked = false;
            message.ID = 0;
            message.SMSServiceID = null;
            message.SMSTextID = null;
            message.MessageText = null;
            message.PersonID = null;
            message.MobileNum = null;
            message.SendOrRecieveTime = null;
            message.SendOrRecieveDate = null;
            message.Name = null;
            message.LName = null;
            message.SendDeviceType = null;
            message.Status = null;
            message.Type = null;
            message.RefrenceID = null;
            message.ScheduleID = null;
            message.VoiceID = null;
            message.ServiceResultID = null;
            message.DeliveryStatus = false;
            message.DeliveryTime = null;
            message.SendDeviceTypeDesc = null;
            message.StatusDesc = null;
            message.TypeDesc = null;
            // Going through the parameterized method keeps this case on the same code path Pex
            // explored.
            this.OperationSaveToQueue(message);
            // Each assertion expects the value assigned above, so any property the operation
            // writes to a different value fails the test.
            Assert.IsNotNull(message);
            Assert.AreEqual<bool>(false, message.Checked);
            Assert.AreEqual<int>(0, message.ID);
            Assert.IsNull(message.SMSServiceID);
            Assert.IsNull(message.SMSTextID);
            Assert.AreEqual<string>(null, message.MessageText);
            Assert.IsNull(message.PersonID);
            Assert.AreEqual<string>(null, message.MobileNum);
            Assert.AreEqual<string>(null, message.SendOrRecieveTime);
            Assert.AreEqual<string>(null, message.SendOrRecieveDate);
            Assert.AreEqual<string>(null, message.Name);
            Assert.AreEqual<string>(null, message.LName);
            Assert.AreEqual<string>(null, message.SendDeviceType);
            Assert.IsNull(message.Status);
            Assert.IsNull(message.Type);
            Assert.IsNull(message.RefrenceID);
            Assert.IsNull(message.ScheduleID);
            Assert.IsNull(message.VoiceID);
            Assert.AreEqual<string>(null, message.ServiceResultID);
            // DeliveryStatus, like Checked, is compared as a bool against false rather than
            // checked for null.
            Assert.AreEqual<bool>(false, message.DeliveryStatus);
            Assert.AreEqual<string>(null, message.DeliveryTime);
            Assert.AreEqual<string>(null, message.SendDeviceTypeDesc);
            Assert.AreEqual<string>(null, message.StatusDesc);
            Assert.AreEqual<string>(null, message.TypeDesc);
        }
    }
}
