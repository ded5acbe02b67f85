/*
 * Holds the settings of one scale: a parameter list and text items that are read from or sent to a
 * ScaleConnector kept in RawData. The default constructor builds local defaults, with DEPID, head
 * text and tail text all "1". The connector constructor reads both sets from the scale and
 * resolves the MAC from the IP table. ID is stored as the DEPID parameter and mirrored into the
 * text items, and nothing reaches the scale until SendToDevice runs.
 */
using System;
using System.Collections.Generic;
using System.Net;
using AclasLabelScaleSadr;
using static Calbevan.Common.NetworkTools;
using Calbevan.Feature.Base;
using Calbevan.Loger;
using Calbevan.Tray.Exceptions;

namespace Calbevan.Feature.Scale.TozinAClass.Requires
{
    public class ScaleDetail : IScaleDetail
    {
        private string _mac;
        private List<Parameter> _settings;
        private TextItems _textSettings;

        public ScaleDetail()
        {
            _settings = new List<Parameter>
            {
                new Parameter(ParameterType.DEPID, "1")
            };
            _textSettings = new TextItems();
            _textSettings.HeadText = _textSettings.TailText = "1";
        }

        public ScaleDetail(ScaleConnector result)
        {
            RawData = result;
            // Settings are read before the MAC lookup; if the lookup fails, the error is only
            // logged and Mac stays null.
            GetInfoFromScale();

            try
            {
                ServiceUniqueIDPair rec = IPs.Instance.GetUniqueRecordByDestAddressAll(result.IP.ToString());
                Mac = rec.UniqueAddress;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        private void GetInfoFromScale()
        {
            // The two reads are spaced by 100 ms pauses, so this blocks for at least 200 ms.
            System.Threading.Thread.Sleep(100);
            _settings = ((ScaleConnector)RawData)?.GetSetting();
            foreach (var item in _settings)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "ScaleDetail", "Scale Settings", item.Result, item.Type, item.Value);
            }

            System.Threading.Thread.Sleep(100);
            _textSettings = ((ScaleConnector)RawData)?.GetTextSetting();
            Log.Instance.WriteNew(LogMesssageType.Debug, "ScaleDetail", "Scale Text Settings", _textSettings.HeadText, _textSettings.LCDText, _textSettings.TailText);
        }

        public object RawData { get; set; }

        public string Version
        {
            get
            {
                var device = RawData as ScaleConnector;
                return device?.Version.ToString();
            }
        }

        public int ID
        {
            get
            {
                int id = 0;
                string value = GetSetting(ParameterType.DEPID).Value;
                // A DEPID that is not an integer, such as "A1", is logged and ID returns 0, so
                // Name becomes "0".
                if (!int.TryParse(value, out id))
                {
                    Log.Instance.WriteNew(Loger.LogMesssageType.Error, "The name value('" + value + "') that given from device didnt convert to ID !");
                }
                return id;
            }
            set
            {
                // Setting ID to 7 writes "7" into DEPID and into the head, tail and LCD text, in
                // memory only.
                SetSettings(ParameterType.DEPID, value.ToString());
                _textSettings.HeadText = value.ToString();
                _textSettings.TailText = value.ToString();
                _textSettings.LCDText = value.ToString();
            }
        }

        private Parameter GetSetting(ParameterType type)
        {
            try
            {
                // Find returns the first parameter of that type, or null when none has it; a null
                // settings list surfaces as ExceptionArgumentDidntExist.
                return _settings.Find(i => i.Type == type);
            }
            catch (NullReferenceException)
            {
                throw new ExceptionArgumentDidntExist($"Setting with type {type} didnt exist!");
            }
        }

        private void SetSettings(ParameterType type, string value)
        {
            var parameter = GetSetting(type);
            // The existing Parameter object is changed in place; no new entry is added.
            parameter.Value = value;
        }

        public string StoreName { get; set; }

        public string Status { get; set; }

        public string Mac
        {
            get => _mac;
            // Every assignment is normalized by GetUniqueFormatForMacAddress, so the getter
            // returns that form rather than the raw input.
            set => _mac = IPs.GetUniqueFormatForMacAddress(value);
        }

        public string Name => ID.ToString();

        public string StoreCode => "";

        public string Group => "";

        /// <summary>
        /// -1 means no connector is attached.
        /// </summary>
        public int Port => RawData == null ? -1 : Convert.ToInt32(((ScaleConnector)RawData).Port);

        public string Model => ((ScaleConnector)RawData)?.Model;

        public IPAddress IP => ((ScaleConnector)RawData)?.IP;

        internal void SendToDevice()
        {
            // Waits 500 ms, sends the parameters, waits 100 ms, then sends the text items, so a
            // call blocks for at least 600 ms.
            System.Threading.Thread.Sleep(500);
            ((ScaleConnector)RawData)?.SendSetting(_settings);
            System.Threading.Thread.Sleep(100);
            ((ScaleConnector)RawData)?.SendTextSetting(_textSettings);
        }
    }
}
