using UnityEngine;

namespace Assets.QuaneRio.Service
{
    public interface ISystemLanguageService
    {
        SystemLanguage Language { get; }
    }

    /// <summary>
    /// Reports the operating system's language as Unity reads it.
    /// </summary>
    public class UnitySystemLanguageService : ISystemLanguageService
    {
        public SystemLanguage Language
        {
            get { return Application.systemLanguage; }
        }
    }

    /// <summary>
    /// Holds the system language service. Passing null to Provide restores the Unity one.
    /// </summary>
    public static class SystemLanguageLocator
    {
        private static ISystemLanguageService service = new UnitySystemLanguageService();

        public static ISystemLanguageService GetService()
        {
            return service;
        }

        public static void Provide(ISystemLanguageService s)
        {
            service = s ?? new UnitySystemLanguageService();
        }
    }
}
