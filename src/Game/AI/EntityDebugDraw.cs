/*
 * Debug visualization helpers for entities: bold, team-colored GUI text styles and Scene-view
 * lines and circles for attack targets and for detection and attack ranges. Alpha is blue, Bravo
 * red and any other team gray.
 */
using UnityEngine;
using Assets.Game.Core;

namespace Assets.Game.AI
{
	public class EntityDebugDraw
	{
		private static readonly GUIStyle AlphaStyle;
		private static readonly GUIStyle BravoStyle;
		private static readonly GUIStyle CommonStyle;

		public static readonly Color AttackRangeColor = Color.red;
		public static readonly Color DetectRangeColor = Color.yellow;
		
		/// <summary>
		/// Styles are built once and shared by every caller through GetTeamStyle.
		/// </summary>
		static EntityDebugDraw()
		{
			AlphaStyle = CreateStyle(GetTeamColor(Team.Alpha));
			BravoStyle = CreateStyle(GetTeamColor(Team.Bravo));
			CommonStyle = CreateStyle(GetTeamColor(Team.None));
		}

		private static GUIStyle CreateStyle(Color color)
		{
			return new GUIStyle
			{
				fontStyle = FontStyle.Bold,
				fontSize = 10,
				normal = {textColor = color},
			};
		}

		public static GUIStyle GetTeamStyle(Team team)
		{
			switch (team)
			{
				case Team.Alpha:
					return AlphaStyle;
				case Team.Bravo:
					return BravoStyle;
				default:
					// Team.None and any unlisted team share the gray style.
					return CommonStyle; 
			}
		}

		public static Color GetTeamColor(Team team)
		{
			switch (team)
			{
				case Team.None:
					return Color.gray;
				case Team.Alpha:
					return Color.blue;
				case Team.Bravo:
					return Color.red;
				default:
					return Color.gray;
			}
		}

		public static void DrawAttackLine(Transform start, Transform end, Color color)
		{
			DrawAttackLine(start.position, end.position, color);
		}

		public static void DrawAttackLine(Vector3 start, Vector3 end, Color color)
		{
			// Duration 0 draws for a single frame, so callers redraw every frame; depth testing
			// hides the line behind geometry.
			Debug.DrawLine(start, end, color, 0f, true);
			// A 0.3 radius circle marks the target end of the line.
			DebugExtension.DebugCircle(end, color, 0.3f, 0f, false);
		}
		
		public static void DrawDetectRange(Vector3 pos, float radius)
		{
			DebugExtension.DrawCircle(pos, DetectRangeColor, radius);
		}

		public static void DrawAttackRange(Vector3 pos, float radius)
		{
			DebugExtension.DrawCircle(pos, AttackRangeColor, radius);
		}
	}


}
