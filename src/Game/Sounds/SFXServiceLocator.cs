/*
 * Holds one global sound effect service and falls back to a do-nothing service, so GetService
 * never returns null.
 */
namespace Assets.Game.Sounds
{
    class SFXServiceLocator
    {
        static ISoundEffectService service;
        public static readonly ISoundEffectService NullService;

        static SFXServiceLocator()
        {
            NullService = new NullSoundEffectService();
            Provide(NullService);
        }

        public static ISoundEffectService GetService()
        {
            if(service != null) {
                return service;
            }
            return NullService;
        }

        /// <summary>
        /// Passing null restores NullService, which is how a service unregisters itself.
        /// </summary>
        public static void Provide(ISoundEffectService s)
        {
            if(s == null) {
                service = NullService;
            } else {
                service = s;
            }
        }
    }
}
