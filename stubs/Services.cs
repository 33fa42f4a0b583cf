// Stand-ins for the outside packages the scripts name: Unity Analytics (records each event and answers Ok,
// no analytics server), Lean Localization (reads phrase files "Name = Text", one per language, and the
// English one for a language that has no file) and the Graphy namespace that CameraBedroom.cs imports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    public static class Analytics
    {
        public static readonly List<(string name, IDictionary<string, object> data)> Events = new List<(string, IDictionary<string, object>)>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Events.Add((customEventName, eventData));
            return AnalyticsResult.Ok;
        }
    }
}

namespace Lean.Localization
{
    public static class LeanLocalization
    {
        private static string currentLanguage = "English";
        private static Dictionary<string, string> phrases;

        /// <summary>Host setting: the folder that holds one "Language.txt" phrase file per language.</summary>
        public static string PhrasesFolder = Path.Combine(AppContext.BaseDirectory, "Phrases");

        public static event Action OnLocalizationChanged;

        public static string CurrentLanguage
        {
            get => currentLanguage;
            set
            {
                if (currentLanguage == value) return;
                currentLanguage = value;
                phrases = null;
                OnLocalizationChanged?.Invoke();
            }
        }

        public static string GetTranslationText(string name, string fallback = null)
        {
            phrases ??= Read(Path.Combine(PhrasesFolder, currentLanguage + ".txt")) ?? Read(Path.Combine(PhrasesFolder, "English.txt")) ?? new Dictionary<string, string>();
            return name != null && phrases.TryGetValue(name, out var text) ? text : fallback;
        }

        static Dictionary<string, string> Read(string file) =>
            !File.Exists(file)
                ? null
                : File.ReadAllLines(file).Where(l => l.Contains(" = "))
                    .Select(l => l.Split(" = ", 2))
                    .ToDictionary(p => p[0].Trim(), p => p[1].Replace("\\n", "\n"));
    }
}

namespace Tayx.Graphy.Utils.NumString
{
    internal static class Placeholder { }
}
