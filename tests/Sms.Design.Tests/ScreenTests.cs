// The screens of steps 21 and 22 as far as they can be checked without WPF (which Mono lacks; their view models hold WPF types and
// don't load): each view is joined to its view model, i.e. every binding of the view names a member of the view model it
// gets (from the locator, from its page's view model, or from the dialog that opens it). A name the view model lacks
// leaves the control without its job and WPF says nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Sms.Design.Tests
{
    /// <summary>
    /// Loads each listed XAML file as XML and walks its elements, carrying down the tree the view
    /// model type that is the current DataContext. Each binding path is resolved by reflection
    /// against that type, and every name that isn't found is collected, so one failing run lists
    /// them all.
    /// </summary>
    public class ScreenTests
    {
        private static readonly Assembly program = typeof(Calbevan.Sms.Language.SplashChar).Assembly;
        /// <summary>
        /// With throwOnError true, a missing locator type fails the class's static initialization
        /// instead of yielding null.
        /// </summary>
        private static readonly Type locator = program.GetType("Sms.Design.ViewModels.ViewModelLocator", true);
        /// <summary>
        /// Group 1 is the path, after an optional Path=, up to a comma, space or closing brace;
        /// group 2 is the rest before the last brace. For {Binding Main, Source={StaticResource
        /// Locator}}, group 1 is Main and group 2 is , Source={StaticResource Locator}.
        /// </summary>
        private static readonly Regex binding = new Regex(@"^\{Binding\s*(?:Path=)?([^,\s}]*)(.*)\}$");

        // Views and the view model a dialog or the code-behind gives them (null: the XAML takes it from the locator).
        private static readonly Dictionary<string, string> screens = new Dictionary<string, string>
        {
            { "Payamak/Design/MainView.xaml", null },
            { "Sms/Design/Views/SendMessage.xaml", null },
            { "TA.Payamak/Sms.Design/Views/ShowNumber.xaml", "ShowNumberViewModel" },
            { "Mobile_SMS_Sender__6.3.4.1_/Design/Views/Patterns/SmsCreator.xaml", "SmsCreatorViewModel" },
            { "Payamak-master/Common.Core/Design/Views/NumberCreator.xaml", "NumberCreatorViewModel" },
            { "BelsaNoLast/Sms.Design/Views/PersonList.xaml", "PersonListViewModel" },
            { "phonebook/PhoneBook.xaml", "PhoneBookViewModel" },
            { "Design/Design.Views.Messages/SendMessageScheduling.xaml", null },
            { "05_Since_6.6.7.0/01_CALLCENTER_PRO/650_Modified/09_Final_25/CustomScheduling.xaml", "CustomSchedulingViewModel" },
            { "SP.Business.UI/Views/Scheduling/SchedulingMessageList.xaml", "SchedulingMessageListViewModel" },
            { "Module/4-MessageSending/SMS/Design/Views/19-InputMessages.xaml", null },
            { "DS/Design/Views/OutputMessages.xaml", null },
            { "SmsCentral/Sms.Design/Views/Templates.xaml", "TemplateViewModel" },
            { "SmsCentral/Sms.Design/Views/TemplateGroup.xaml", "TemplateGroupViewModel" },
            { "SendVoiceMessage.xaml", null },
            { "Controls/VoiceSmsCreator.xaml", "VoiceSmsCreatorViewModel" },
            { "Sms.Design/Views/FromDatabaseFile/FromTextFile.xaml", null },
            { "Views/FromDatabaseFile/FromExcelFile.xaml", null },
            { "Views/FromDatabaseFile/FromAccessFile.xaml", null },
            { "Views/FromDatabaseFile/FromSqlFile.xaml", null },
            { "PersonalTools/SMS/SmsPayamak/Sms.Design/Views/Setting.xaml", null },
            { "Module/4-MessageSending/SMS/Design/Views/20-MatchAndPoll.xaml", null },
            { "Payamak/Design/Views/MatchWizard/MatchWizard.xaml", "MatchWizard.MatchWizardViewModel" },
            { "Sms.Design/Views/MatchWizard/InfoMatchWizard.xaml", "MatchWizard.InfoMatchWizardViewModel" },
            { "Sms.Design/Views/MatchWizard/AnswerMatchWizard.xaml", "MatchWizard.AnswerMatchWizardViewModel" },
            { "Sms.Design/Views/MatchWizard/LotteryMatchWizard.xaml", "MatchWizard.LotteryMatchWizardViewModel" },
            { "Payamak/Design/Views/MatchWizard/ParticipantMatchWizard.xaml", "MatchWizard.ParticipantMatchWizardViewModel" },
            { "TA.Payamak/Sms.Design/Views/ShowNumberWithType.xaml", "ShowNumberWithTypeViewModel" },
            { "Design/Windows/MatchParticipantList.xaml", "MatchParticipantListViewModel" },
            { "quaveNia/Design/Views/MatchLottery.xaml", "MatchLotteryViewModel" },
            { "____/_______________/AutoAnswer.xaml", null },
            { "Design/Views/AutoAnswerWizard/AutoAnswerWizard.xaml", "AutoAnswerWizard.AutoAnswerWizardViewModel" },
            { "Payam/Sms.Design/Views/AutoAnswerWizard/InfoAutoAnswerWizard.xaml", "AutoAnswerWizard.InfoAutoAnswerWizardViewModel" },
            { "Payam/Sms.Design/Views/AutoAnswerWizard/NumberListAutoAnswerWizard.xaml", "AutoAnswerWizard.NumberListAutoAnswerWizardViewModel" },
            { "Source/Payamak/Sms.Design/Views/AutoAnswerWizard/TextAutoAnswerWizard.xaml", "AutoAnswerWizard.TextAutoAnswerWizardViewModel" },
            { "Payam/Sms.Design/Views/AutoAnswerWizard/MoveAutoAnswerWizard.xaml", "AutoAnswerWizard.MoveAutoAnswerWizardViewModel" },
            { "Payam/Sms.Design/Views/AutoAnswerWizard/RandomAutoAnswerWizard.xaml", "AutoAnswerWizard.RandomAutoAnswerWizardViewModel" },
            { "Sms.Design/Views/Reminder.xaml", null },
            { "StimulsoftResources/Scripts/OperationMessage.xaml", null },
            { "Sms.Design/Views/RequestMessage.xaml", null },
            { "Views/RequestMessageWizard/RequestWizard.xaml", "RequestMessageWizard.RequestWizardViewModel" },
            { "Views/RequestMessageWizard/InfoRequestWizard.xaml", "RequestMessageWizard.InfoRequestWizardViewModel" },
            { "Views/RequestMessageWizard/KeyRequestWizard.xaml", "RequestMessageWizard.KeyRequestWizardViewModel" },
            { "Views/RequestMessageWizard/OrderRequestWizard.xaml", "RequestMessageWizard.OrderRequestWizardViewModel" },
            { "Privorio.DESIGN/Views/MoveMessage.xaml", null },
        };

        /// <summary>
        /// Screen paths are relative to 047_Payamak/src under the folder that holds Calbevan.sln,
        /// which is found by climbing from the test's base directory.
        /// </summary>
        private static string SourceFolder()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The trailing separator is trimmed first; otherwise GetDirectoryName of a path like
            // /a/b/ would return /a/b and the loop would not climb.
            while (!File.Exists(Path.Combine(dir, "Calbevan.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return Path.Combine(dir, "047_Payamak", "src");
        }

        private static Type ViewModel(string name)
        {
            // Names are relative to Sms.Design.ViewModels, so MatchWizard.MatchWizardViewModel is
            // looked up as Sms.Design.ViewModels.MatchWizard.MatchWizardViewModel; an unknown name
            // throws.
            return program.GetType("Sms.Design.ViewModels." + name, true);
        }

        // The type a path leads to from a view model (null once a type can't be loaded here); a missing name is reported.
        private static Type Follow(Type type, string path, string where, List<string> missing)
        {
            // A dotted path is followed one property at a time: Selected.Name looks up Selected on
            // the type, then Name on that property's type.
            foreach (string name in path.Split('.'))
            {
                // A null type means the context isn't known here, so the rest of the path goes
                // unchecked and null passes on to the children.
                if (type == null)
                    return null;
                PropertyInfo property = type.GetProperty(name);
                if (property == null)
                {
                    // Returning at the first missing name gives one entry per binding rather than
                    // one for each later segment.
                    missing.Add(where + ": " + type.Name + " has no " + name);
                    return null;
                }
                try
                {
                    type = property.PropertyType;
                }
                catch (Exception)
                {
                    type = null; // a WPF type: its members are WPF's own
                }
            }
            // Check uses the type of the last property as the DataContext of an element that binds
            // its DataContext to this path.
            return type;
        }

        /// <summary>
        /// The type passed in is the DataContext inherited from the parent. An element's own
        /// DataContext binding replaces it for that element and for its children, which receive it
        /// in the recursion at the end.
        /// </summary>
        private static void Check(XElement element, Type type, string where, List<string> missing)
        {
            string local = element.Name.LocalName;
            if (local.EndsWith("Template") || local == "Style")
                return; // bound to the items or to the control
            XAttribute dataContext = element.Attribute("DataContext");
            // A DataContext that isn't a {Binding ...} value, such as a static resource, leaves
            // the inherited type in place.
            Match match = dataContext == null ? null : binding.Match(dataContext.Value);
            // A DataContext whose rest mentions the locator is resolved from ViewModelLocator; any
            // other one is resolved relative to the inherited type.
            if (match != null && match.Success)
                type = match.Groups[2].Value.Contains("Locator")
                    ? Follow(locator, match.Groups[1].Value, where, missing)
                    : Follow(type, match.Groups[1].Value, where, missing);
            bool ofItem = local.EndsWith("Column"); // a column's bindings take the row's item
            // For a column, ofItem makes the filter drop every attribute, so a column adds no
            // bindings of its own.
            var bindings = element.Attributes().Where(a => a.Name.LocalName != "DataContext" && !ofItem).Select(a => binding.Match(a.Value))
                .Where(m => m.Success).Select(m => Tuple.Create(m.Groups[1].Value, m.Groups[2].Value)).ToList();
            // The element form <Binding Path=...> carries its path without braces, so it is added
            // with an empty rest.
            if (local == "Binding" && element.Attribute("Path") != null)
                bindings.Add(Tuple.Create(element.Attribute("Path").Value, ""));
            foreach (var b in bindings)
            {
                // Skipped bindings: an empty path, which binds the whole context; a path with =,
                // which the regex cut out of a Source=... form; and bindings whose source is set
                // by ElementName, RelativeSource or Source=.
                string path = b.Item1, rest = b.Item2;
                // A RelativeSource binding to DataContext.X reaches an ancestor's DataContext, and
                // X is checked against the current type; for example, DataContext.SaveCommand
                // checks SaveCommand.
                if (rest.Contains("RelativeSource") && path.StartsWith("DataContext."))
                    Follow(type, path.Substring("DataContext.".Length), where, missing);
                else if (path != "" && !path.Contains("=") && !rest.Contains("ElementName") && !rest.Contains("RelativeSource") && !rest.Contains("Source="))
                    Follow(type, path, where, missing);
            }
            foreach (XElement child in element.Elements())
                Check(child, type, where, missing);
        }

        /// <summary>
        /// A screen with a null view model starts with no type, so its bindings are checked only
        /// below a DataContext that names the locator.
        /// </summary>
        [Fact]
        public void EveryBindingOfTheScreensNamesAMemberOfItsViewModel()
        {
            var missing = new List<string>();
            foreach (var screen in screens)
            {
                XElement root = XDocument.Load(Path.Combine(SourceFolder(), screen.Key)).Root;
                Check(root, screen.Value == null ? null : ViewModel(screen.Value), screen.Key, missing);
            }
            // All misses go into the failure message, one per line.
            Assert.True(missing.Count == 0, string.Join(Environment.NewLine, missing));
        }
    }
}
