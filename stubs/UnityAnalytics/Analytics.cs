// Stand-in for Unity Analytics (UnityEngine.Analytics): prints and records what it is sent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum Gender { Male, Female, Unknown }

    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static readonly List<string> Events = new List<string>();
        public static Gender? UserGender { get; private set; }
        public static int? UserBirthYear { get; private set; }

        /// <summary>
        /// Records and prints the name, where Unity sends it to its service, and returns Ok every
        /// time.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Events.Add(customEventName);
            Console.WriteLine("Analytics event: " + customEventName);
            return AnalyticsResult.Ok;
        }
        public static AnalyticsResult SetUserGender(Gender gender) { UserGender = gender; return AnalyticsResult.Ok; }
        public static AnalyticsResult SetUserBirthYear(int birthYear) { UserBirthYear = birthYear; return AnalyticsResult.Ok; }
    }
}
