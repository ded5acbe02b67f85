/*
 * A view model for an order request wizard. It keeps an ordered list of labeled fields and
 * rebuilds a sample request text whenever the delimiter, the field set or the field order changes.
 * It seeds three fields, and two toggles add or remove a leading validator field and a trailing
 * description field. Up and down commands reorder the selected field. Format joins the fields'
 * tags in list order. A check command sets IsValidMatch from whether a delimiter is present.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using System.Windows;
using Payamak.Resources;

namespace Sms.Design.ViewModels.RequestMessageWizard
{
    public class OrderRequestWizardViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        private bool _validateByUser;
        private bool _description;
        private string _delimiter;
        private string _requestPattern;
        private ObservableCollection<ListItem> _keyList;
        private object _selKeyList;
        private RelayCommand _upCommand;
        private RelayCommand _downCommand;
        private bool _isValidMatch;

        /// <summary>
        /// Takes the delimiter from the saved setting and falls back to
        /// definition.PercentSpaceSimple. It seeds the three default fields with tags 3, 4 and 5,
        /// then builds the first pattern. KeyList must exist before UpdateRequestPatern runs.
        /// </summary>
        public OrderRequestWizardViewModel()
        {
            char chr;
            chr = Settings.Default.DelimiterOrderSms;
            if (chr.ToString() != "")
            {
                _delimiter = chr.ToString();
            }
            else
            {
                _delimiter = definition.PercentSpaceSimple;
            }
            _keyList = new ObservableCollection<ListItem>();

            // The field labels come from application resources, and each tag is the code that
            // Format emits for that field.
            ListItem i = new ListItem();
            i.Content = (string)(Application.Current.FindResource(RequestMessage.OrderPerson));
            i.Tag = 3;
            ListItem product = i;
            KeyList.Add(product);

            ListItem i1 = new ListItem();
            i1.Content = (string)(Application.Current.FindResource(RequestMessage.OrderProduct));
            i1.Tag = 4;
            ListItem o1 = i1;
            KeyList.Add(o1);

            ListItem i2 = new ListItem();
            i2.Content = (string)(Application.Current.FindResource(RequestMessage.RequestMessageStockQuantity));
            i2.Tag = 5;
            KeyList.Add(i2);

            UpdateRequestPatern();
        }

        /// <summary>
        /// Rebuilds RequestPattern from scratch on every call by walking KeyList from last to
        /// first. It puts the separator before each label and swaps any
        /// definition.PercentSpaceSimple inside a label for the separator. For example, with
        /// delimiter "#" and fields A, B, C the result is "#C#B#A". The constructor, both toggles,
        /// Delimiter and the move commands all depend on it.
        /// </summary>
        private void UpdateRequestPatern()
        {
            string s;
            int i;
            RequestPattern = "";
            // This resource text is the separator only when Delimiter is null or empty.
            s = RequestMessage.RequestMessageHelpMessageFormat;
            if (Delimiter != null && Delimiter != "")
            {
                s = Delimiter;
            }
            for (i = KeyList.Count - 1; i >= 0; i--)
            {
                RequestPattern = RequestPattern + s + KeyList[i].Content.ToString().Replace(definition.PercentSpaceSimple, s);
            }
        }

        /// <summary>
        /// Concatenates each field's tag in list order, skipping null tags. The default list gives
        /// "345". With the validator on it gives "12345", and with the description added as well it
        /// gives "123456". Because the value is computed on each read, it always reflects the
        /// current order.
        /// </summary>
        public string Format
        {
            get
            {
                string tempFormat = "";
                int i = 0;
                for (i = 0; i < KeyList.Count; i++)
                {
                    tempFormat += (KeyList[i].Tag)?.ToString();
                }
                return tempFormat;
            }
        }

        public bool ValidateByUser
        {
            get
            {
                return _validateByUser;
            }
            // Turning the toggle on inserts the validator field at index 0 with the string tag
            // "12". Turning it off removes the first field whose Content equals the validator
            // resource. The equality check returns early on repeated values, so the field is never
            // added twice.
            set
            {
                ListItem di;
                if (_validateByUser == value)
                {
                    return;
                }
                _validateByUser = value;
                if (_validateByUser)
                {
                    di = new ListItem();
                    di.Content = (string)(Application.Current.FindResource(RequestMessage.RequestMessageUserValidator));
                    string validate = "1" + "2";
                    di.Tag = validate;
                    KeyList.Insert(0, di);
                    UpdateRequestPatern();
                }
                else
                {
                    var q = KeyList.Where(cb => cb.Content == Application.Current.FindResource(RequestMessage.RequestMessageUserValidator)).FirstOrDefault();
                    KeyList.Remove(q);
                    UpdateRequestPatern();
                }
                RaisePropertyChanged("RequestPattern");
            }
        }

        /// <summary>
        /// Works like ValidateByUser, but the description field, tag 6, is appended at the end of
        /// the list instead of the front.
        /// </summary>
        public bool Description
        {
            get
            {
                return _description;
            }
            set
            {
                ListItem di;
                if (_description == value)
                {
                    return;
                }
                _description = value;
                if (_description)
                {
                    di = new ListItem();
                    di.Content = (string)(Application.Current.FindResource(RequestMessage.RequestMessageDescription));
                    di.Tag = 6;
                    KeyList.Insert(KeyList.Count, di);
                    UpdateRequestPatern();
                }
                else
                {
                    var q = KeyList.Where(cb => cb.Content == Application.Current.FindResource(RequestMessage.RequestMessageDescription)).FirstOrDefault();
                    KeyList.Remove(q);
                    UpdateRequestPatern();
                }
                RaisePropertyChanged("RequestPattern");
            }
        }

        /// <summary>
        /// Any change rebuilds the pattern before raising Delimiter. An empty or null value makes
        /// the pattern fall back to the help format resource as the separator.
        /// </summary>
        public string Delimiter
        {
            get
            {
                return _delimiter;
            }
            set
            {
                if (_delimiter != value)
                {
                    _delimiter = value;
                    UpdateRequestPatern();
                    RaisePropertyChanged("Delimiter");
                }
            }
        }

        /// <summary>
        /// Only UpdateRequestPatern writes this property. Its first step, resetting to "", can
        /// raise a notification before the rebuilt text arrives.
        /// </summary>
        public string RequestPattern
        {
            get
            {
                return _requestPattern;
            }
            set
            {
                if (_requestPattern != value)
                {
                    _requestPattern = value;
                    RaisePropertyChanged("RequestPattern");
                }
            }
        }

        /// <summary>
        /// Replacing the collection does not rebuild the pattern. Only changes made through the
        /// toggles and commands do.
        /// </summary>
        public ObservableCollection<ListItem> KeyList
        {
            get
            {
                return _keyList;
            }
            set
            {
                if (_keyList == value)
                {
                    return;
                }
                _keyList = value;
                RaisePropertyChanged("KeyList");
            }
        }

        /// <summary>
        /// Typed as object for binding. The move commands cast it to ListItem, so it must hold a
        /// ListItem from KeyList or be null.
        /// </summary>
        public object SelKeyList
        {
            get
            {
                return _selKeyList;
            }
            set
            {
                if (_selKeyList == value)
                {
                    return;
                }
                _selKeyList = value;
                RaisePropertyChanged("SelKeyList");
            }
        }

        /// <summary>
        /// Created lazily and cached, so every binding shares one instance.
        /// </summary>
        public RelayCommand UpCommand
        {
            get
            {
                if (_upCommand == null)
                {
                    _upCommand = new RelayCommand(() =>
                    {
                        if (_selKeyList == null)
                        {
                            return;
                        }
                        ListItem item = (ListItem)_selKeyList;
                        // Removing the item first and then inserting it at st - 1 moves it up one
                        // place. For example, B at index 1 in [A,B,C] gives [B,A,C]. The top item
                        // is left unchanged.
                        var st = KeyList.IndexOf((ListItem)_selKeyList);
                        if (st == 0)
                        {
                            return;
                        }
                        KeyList.Remove((ListItem)_selKeyList);
                        KeyList.Insert(st - 1, item);
                        UpdateRequestPatern();
                    });
                }
                return _upCommand;
            }
        }

        public RelayCommand DownCommand
        {
            get
            {
                if (_downCommand == null)
                {
                    _downCommand = new RelayCommand(() =>
                    {
                        if (_selKeyList == null)
                        {
                            return;
                        }
                        ListItem item = (ListItem)_selKeyList;
                        // After removal the list is one shorter, so inserting at st + 1 lands the
                        // item one place lower. For example, B at index 1 in [A,B,C] gives
                        // [A,C,B]. The last item is left unchanged.
                        var st = KeyList.IndexOf((ListItem)_selKeyList);
                        if (st == KeyList.Count - 1)
                        {
                            return;
                        }
                        KeyList.Remove((ListItem)_selKeyList);
                        KeyList.Insert(st + 1, item);
                        UpdateRequestPatern();
                    });
                }
                return _downCommand;
            }
        }

        /// <summary>
        /// CheckFieldCommand is the only writer of this property.
        /// </summary>
        public bool IsValidMatch
        {
            get
            {
                return _isValidMatch;
            }
            set
            {
                if (_isValidMatch == value)
                {
                    return;
                }

                _isValidMatch = value;
                RaisePropertyChanged("IsValidMatch");
            }
        }

        private RelayCommand _CheckFieldCommand;

        public RelayCommand CheckFieldCommand
        {
            get
            {
                if (_CheckFieldCommand == null)
                {
                    // Only checks that a delimiter is present. The field list and the pattern are
                    // not examined.
                    _CheckFieldCommand = new RelayCommand(() =>
                    {
                        if (Delimiter != null && Delimiter != "")
                        {
                            IsValidMatch = true;
                        }
                        else
                        {
                            IsValidMatch = false;
                        }
                    });
                }
                return _CheckFieldCommand;
            }
        }
    }
}
