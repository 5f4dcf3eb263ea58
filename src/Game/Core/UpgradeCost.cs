/*
 * Computes an upgrade cost as a quadratic in the level, a + b·n + c·n² with n = lv − 1, truncated
 * to int. Levels below BaseLevel return a alone.
 */
namespace Assets.Game.Core
{
    public class UpgradeCost
    {
        public const int BaseLevel = 1;

        public float a;
        public float b;
        public float c;

        public UpgradeCost( float a, float b, float c )
        {
            this.a = a;
            this.b = b;
            this.c = c;
        }

        public UpgradeCost( LevelUpDataEntry entry )
        {
            this.a = entry.fUpgradeA;
            this.b = entry.fUpgradeB;
            this.c = entry.fUpgradeC;
        }



        public int Calc( int lv )
        {
            if ( lv < BaseLevel )
            {
                return (int)this.a;
            }

            // Example: a=1000, b=10, c=0 at lv 3 gives n=2 and 1000 + 20 = 1020.
            var n = lv - 1;

            var sum = 0f;
            sum += (this.a);
            sum += (this.b) * (n);
            sum += (this.c) * (n) * (n);

            return (int)sum;
        }
    }
}
