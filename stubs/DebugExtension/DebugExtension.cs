// Stand-in for the "Debug Drawing Extension" helper class (DebugExtension, global namespace): scene-view
// debug shapes. Nothing is drawn.
using UnityEngine;

public static class DebugExtension
{
    public static void DebugCircle(Vector3 position, Color color, float radius = 1.0f, float duration = 0f, bool depthTest = true)
    {
    }

    public static void DrawCircle(Vector3 position, Color color, float radius = 1.0f)
    {
    }

    public static void DebugCylinder(Vector3 start, Vector3 end, Color color, float radius = 1.0f, float duration = 0f, bool depthTest = true)
    {
    }

    public static void DrawLocalCube(Matrix4x4 space, Vector3 size)
    {
    }

    public static void DrawLocalCube(Matrix4x4 space, Vector3 size, Color color)
    {
    }
}
