/*
 * Shader property names kept as string constants; each must match the property name declared in
 * the shader it is used with, including case.
 */
namespace Assets.Game.Effects
{
    public class CrashShaderKeys
    {
        public const string MainTextureKey = "_node_8650";
        public const string BakeTextureKey = "_node_6392";
        public const string BakeIntensityKey = "_node_5599";
        public const string ColorFactor = "_factor";
        public const string Color = "_color";

        /// <summary>
        /// Property names for the additive sprite shader, grouped by their prefix.
        /// </summary>
        public const string SpriteAddtive_ColorFactor = "_addtiveFactor";
        public const string SpriteAddtive_Color = "_addtiveColor";

        public const string SpriteGauge_GreyValue = "_GreyValue";
        public const string SpriteGauge_TwinkleValue = "_TwinkleValue";
    }
}
