/*
 * Static predicates that group PlatformType values: GearVR and OculusRift form the Oculus family,
 * while HtcVive, OculusRift and UnknownPC count as desktop.
 */
namespace Assets.QuaneRio.Utils
{
    public class PlatformTypeExtensions : EnumExtensions<PlatformType>
    {
        public static bool IsOculusFamily(PlatformType p)
        {
            return (p == PlatformType.GearVR || p == PlatformType.OculusRift);
        }

        public static bool IsDesktop(PlatformType p)
        {
            return (p == PlatformType.HtcVive || p == PlatformType.OculusRift || p == PlatformType.UnknownPC);
        }
    }
}
