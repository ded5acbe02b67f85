// Sms.Common.Constants (no first-commit file holds it): names and paths Sms.Design uses. Paths are beside the program.
namespace Sms.Common
{
    public static class Constants
    {
        /// <summary>The process name of Sms.Design, upper-case: a second copy does not start.</summary>
        public const string CallerIdProcessName = "SMS.DESIGN";

        /// <summary>The program that checks the version of the installed files, started with the program's version.</summary>
        public const string ReadVersionInfoFile = @"\ReadVersionInfo.exe";

        public static class CommonResources
        {
            public const string AudioFileFormats = "Audio files (*.wav;*.mp3)|*.wav;*.mp3";
            public const string OpenAudioFileDialogTitle = "انتخاب فایل صوتی";
            public const string AudioRecorderLocation = @"\AudioRecorder\AudioRecorder.exe";
            public const string AudioRecorderHelpLocation = @"\AudioRecorder\Help.pdf";
        }
    }
}
