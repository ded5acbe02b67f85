/*
 * Checks that each message contract survives the trip the pipe gives it. AsReceived turns a
 * payload into JSON and reads the JSON back into a Dictionary, and the contract's Dictionary
 * constructor then rebuilds a typed object from that Dictionary. One payload of each kind is
 * covered: a single item, a list of mixed arguments, a named event item and a named event holding
 * a list of items.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Xunit;

namespace Calbevan.Common.Tests
{
    /// <summary>
    /// The pipe carries each payload as JSON and the receiver rebuilds it from the Dictionary the JSON reads into.
    /// </summary>
    public class MessageContractTests
    {
        private static Dictionary<string, object> AsReceived(object payload)
        {
            var json = new JavaScriptSerializer();
            // For a JSON object, DeserializeObject gives a Dictionary<string, object>, so the cast
            // holds for any payload that serialises as an object. Nested objects come back as
            // dictionaries, arrays as object arrays, and small whole numbers as int.
            return (Dictionary<string, object>)json.DeserializeObject(json.Serialize(payload));
        }

        [Fact]
        public void DictionaryConstructors_RebuildWhatWasSent()
        {
            var request = new MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber>
            {
                Item = new MessageArgumentNetworkScaleMemoryNumber { MacAddress = "AABBCCDDEEFF", MemoryNumber = 12 }
            };
            var requestBack = new MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber>(AsReceived(request));
            Assert.Equal("AABBCCDDEEFF", requestBack.Item.MacAddress);
            // MemoryNumber comes back as the same number 12 after the JSON round trip.
            Assert.Equal(12, requestBack.Item.MemoryNumber);

            var select = new MessageParameterItem<MessageArgumentSelect>
            {
                Item = new MessageArgumentSelect { Arguments = new List<object> { "DEVICE-1", 2, "Lan" } }
            };
            var selectBack = new MessageParameterItem<MessageArgumentSelect>(AsReceived(select));
            // The lists are compared element by element with default equality, so the 2 must be
            // rebuilt as a boxed int and the strings must keep their order.
            Assert.Equal(new List<object> { "DEVICE-1", 2, "Lan" }, selectBack.Item.Arguments);

            var call = new MessageArgumentEventItem<MessageArgumentCallerIDResivePhoneNumber>
            {
                Name = "OnCallResive",
                Item = new MessageArgumentCallerIDResivePhoneNumber { SerialNumber = "SN1", DeviceLine = 3, PhoneNumber = "09121234567", CityCode = "021" }
            };
            var callBack = new MessageArgumentEventItem<MessageArgumentCallerIDResivePhoneNumber>(AsReceived(call));
            Assert.Equal("OnCallResive", callBack.Name);
            Assert.Equal(3, callBack.Item.DeviceLine);
            Assert.Equal("09121234567", callBack.Item.PhoneNumber);

            // The list goes in through the constructor and Name through the initializer, so both
            // paths are covered. Each product's Shortcut is serialised too and arrives as a nested
            // dictionary.
            var products = new MessageArgumentEventItems<ScaleProductBase>(new List<ScaleProductBase>
            {
                new ScaleProductBase { Name = "Milk", MemoryNumber = "1", ScaleID = "S1", Shortcut = new ScaleHotKey() },
                new ScaleProductBase { Name = "Bread", MemoryNumber = "2", ScaleID = "S1", Shortcut = new ScaleHotKey() }
            }) { Name = "OnGetProduct" };
            var productsBack = new MessageArgumentEventItems<ScaleProductBase>(AsReceived(products));
            // ConvertAll keeps the order of Items, so the rebuilt list must hold Milk before
            // Bread.
            Assert.Equal(new[] { "Milk", "Bread" }, productsBack.Items.ConvertAll(p => p.Name));
        }
    }
}
