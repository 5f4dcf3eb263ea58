/*
 * Tests fixed-point arithmetic, the timer's turn count, fixed-point angles and the three
 * trajectory calculators against hand-worked values. A second class checks that enums used to size
 * arrays hold exactly the values 0 to TotalCount-1. It also checks how team, deploy and entity
 * names parse from sheet strings.
 */
using System;
using System.Linq;
using Assets.Game.Core;
using Assets.Game.UI.Combat.Panels;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Root;
using Assets.QuaneRio;
using Assets.QuaneRio.FixedPoint;
using Assets.QuaneRio.Heartbeat;
using Assets.QuaneRio.M17N;
using Assets.QuaneRio.MathLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Fixed-point numbers, angles and the trajectories projectiles, spells and drops fly along.</summary>
    public class MathTests
    {
        /// <summary>
        /// Halves round away from zero (2.5 to 3, -2.5 to -3), while quarters go to the nearer
        /// integer on either sign.
        /// </summary>
        [Theory]
        [InlineData(2.5, 3)]
        [InlineData(2.25, 2)]
        [InlineData(-2.25, -2)]
        [InlineData(-2.5, -3)]
        public void RoundReadsTheFractionBits(double v, int expected)
        {
            Assert.Equal(expected, MathFixed.Round(Fixed32.Create(v)));
        }

        /// <summary>
        /// The inputs cover a non-square, two perfect squares of different size and zero. The
        /// result is compared to three decimals because the fixed-point root is only approximate.
        /// </summary>
        [Theory]
        [InlineData(2.0, 1.41421)]
        [InlineData(400.0, 20.0)]
        [InlineData(10000.0, 100.0)]
        [InlineData(0.0, 0.0)]
        public void SqrtConvergesFromEachStartingGuess(double v, double root)
        {
            Assert.Equal(root, MathFixed.Sqrt(Fixed32.Create(v)).ToDouble(), 3);
        }

        [Fact]
        public void FixedArithmeticKeepsSignAndTruncatesTowardZero()
        {
            // -3.5 exercises sign handling. The int cast truncates toward zero to -3, not -4, and
            // halving or dividing by a half keeps the sign. A zero power gives One even for a
            // negative base.
            var a = Fixed32.Create(-3.5);
            Assert.Equal(3.5, MathFixed.Abs(a).ToDouble());
            Assert.Equal(-3, (int)a);
            Assert.Equal(-1.75, (a * Fixed32.Half).ToDouble());
            Assert.Equal(-7.0, (a / Fixed32.Half).ToDouble());
            Assert.Equal(3.375, MathFixed.Pow(Fixed32.Create(1.5), 3).ToDouble());
            Assert.Equal(Fixed32.One, MathFixed.Pow(a, 0));
            Assert.Equal(a, MathFixed.Min(a, Fixed32.Zero));

            // Turns = Elapsed / 0.1 truncated: 0.35 gives 3.
            var timer = new Fixed32Timer(null, true);
            timer.Tick(Fixed32.Create(0.35));
            Assert.Equal(3, timer.Turns);
        }

        [Fact]
        public void AnglesRoundTripThroughAtan2AndStepInDegreesAsTheHeadingPanelDoes()
        {
            var dir = new Vector2(-0.6f, 0.8f);
            // (-0.6, 0.8) is a unit vector in the second quadrant, so the cosine and sine of its
            // angle must give back x and y to three decimals.
            var angle = Angle.Atan2(Fixed32.Create(dir.y), Fixed32.Create(dir.x));
            Assert.Equal(dir.x, (float)Angle.Cos(angle), 3);
            Assert.Equal(dir.y, (float)Angle.Sin(angle), 3);

            Assert.Equal(1f, (float)Angle.Sin(Angle.Angle90), 4);
            // A straight-up direction must produce Angle90 exactly, not just a nearby value.
            Assert.Equal(Angle.Angle90, Angle.Atan2(Fixed32.One, Fixed32.Zero));

            // FollowHeadingDirection: Angle90 / 90 * degrees.
            Angle tenDegrees = Angle.Angle90 / 90 * 10;
            // Ten degrees built from Angle90 must match the float cosine of 10°. Subtracting it
            // from Angle90 must give the cosine of 80°, so angle subtraction is checked too.
            Assert.Equal(Mathf.Cos(10 * Mathf.Deg2Rad), (float)Angle.Cos(tenDegrees), 3);
            Assert.Equal(Mathf.Cos(80 * Mathf.Deg2Rad), (float)Angle.Cos(Angle.Angle90 - tenDegrees), 3);
        }

        /// <summary>
        /// Each row gives the gravity, the target offset from (0, 4, 0) and the expected position
        /// one second in.
        /// </summary>
        [Theory]
        [InlineData("flat", 0f, 10f, 0f, 5f, 0f)]        // straight line, half way at 1 s
        [InlineData("ballistic", -10f, 10f, 0f, 5f, 5f)] // v0 = 10: 10*1 - 5*1 = 5 high at 1 s
        [InlineData("gravity", -2f, 0f, -4f, 0f, -1f)]   // drop from 4: 4 - 1 = 3 at 1 s
        public void TrajectoriesReachTheTargetAfterTheirFlightTime(string kind, float gravity, float dx, float dy, float midX, float midY)
        {
            ITrajectoryCalculator calc = kind == "flat" ? new FlatTrajectoryCalculator()
                : kind == "ballistic" ? (ITrajectoryCalculator)new BallisticTrajectoryCalculator()
                : new GravityTrajectoryCalculator();
            var src = new Vector3(0, 4, 0);
            var dst = src + new Vector3(dx, dy, 0);
            calc.Initialize(gravity, src, dst, 5f);      // 2 s of flight in each case

            // Half way through the flight the calculator must not report arrival yet.
            var mid = calc.Update(dst, 1f);
            Assert.Equal(midX, mid.x, 3);
            Assert.Equal(4 + midY, mid.y, 3);
            Assert.False(calc.IsArrive);

            // The second one-second update uses up the rest of the flight time.
            calc.Update(dst, 1f);
            Assert.True(calc.IsArrive);
            // Once arrived, Predict returns the destination itself whatever time step it is given.
            Assert.Equal(dst, calc.Predict(dst, 0.1f));
        }
    }

    /// <summary>Enum tables: counts that size the views/language arrays, and names read from the sheets.</summary>
    public class EnumTests
    {
        /// <summary>
        /// Converts every value to int and demands exactly 0, 1, …, TotalCount-1 in order. A gap, a
        /// duplicate or an out-of-order value fails, any of which would misindex arrays sized by
        /// TotalCount.
        /// </summary>
        static void AssertValuesRunFromZero<T>() where T : struct, IComparable, IFormattable, IConvertible
        {
            var values = EnumExtensions<T>.All.Select(v => Convert.ToInt32(v)).ToArray();
            Assert.Equal(Enumerable.Range(0, EnumExtensions<T>.TotalCount), values);
        }

        [Fact]
        public void EnumsThatSizeArraysRunFromZeroToTotalCount()
        {
            AssertValuesRunFromZero<LanguageType>();
            AssertValuesRunFromZero<MenuStateType>();
            AssertValuesRunFromZero<RootMenuButtonType>();
            AssertValuesRunFromZero<CombatUIStateType>();
            AssertValuesRunFromZero<EntityCategory>();
            AssertValuesRunFromZero<Team>();
        }

        [Fact]
        public void ConvertEnumParsesExactNamesOnly()
        {
            // Team has three values. OtherTeam swaps Alpha and Bravo and maps Empty to None.
            // ConvertEnum accepts only the exact name, so the lower-case "bravo" throws.
            Assert.Equal(3, TeamExtensions.TotalCount);
            Assert.Equal(Team.Bravo, TeamExtensions.ConvertEnum("Bravo"));
            Assert.Equal("Alpha", TeamExtensions.ConvertString(Team.Alpha));
            Assert.Equal(Team.Alpha, TeamExtensions.OtherTeam(Team.Bravo));
            Assert.Equal(Team.None, TeamExtensions.OtherTeam(Team.Empty));
            Assert.Throws<ArgumentException>(() => TeamExtensions.ConvertEnum("bravo"));
            Assert.Equal(DeployType.Immediate, DeployTypeExtensions.ConvertEnum("Immediate"));
        }

        [Theory]
        [InlineData("TroopBase01", EntityType.TroopBase01)]
        [InlineData("troopbase02", EntityType.TroopBase02)]   // case-insensitive second try
        [InlineData("TroopBaseEndOfEnum", EntityType.None)]   // sentinels never map from a name
        [InlineData("NoSuchThing", EntityType.None)]
        public void KeyToTypeResolvesSheetNames(string key, EntityType expected)
        {
            // Unlike ConvertEnum, an unknown or sentinel key yields None rather than throwing.
            Assert.Equal(expected, EntityTypeExtensions.KeyToType(key));
        }
    }
}
