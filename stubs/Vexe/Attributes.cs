// Stand-in for the Vexe Framework (VFW, Vexe.Runtime.Types): the inspector attributes. They only
// change how the Unity editor draws a field or method, so here they just hold their arguments.
using System;

namespace Vexe.Runtime.Types
{
    /// <summary>Shows a method as an inspector button (or a non-serialized member).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ShowAttribute : Attribute
    {
    }

    /// <summary>Groups the members named, or matching Pattern, under a category header.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class DefineCategoryAttribute : Attribute
    {
        public readonly string FullPath;
        public readonly float DisplayOrder;
        public readonly string[] ExplicitMembers;
        public string Pattern;
        public float Weight;
        public bool AlwaysHideHeader;
        public bool ForceExpand;

        public DefineCategoryAttribute(string fullPath, params string[] explicitMembers)
        {
            FullPath = fullPath;
            ExplicitMembers = explicitMembers;
        }

        public DefineCategoryAttribute(string fullPath, float displayOrder, params string[] explicitMembers)
        {
            FullPath = fullPath;
            DisplayOrder = displayOrder;
            ExplicitMembers = explicitMembers;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class CommentAttribute : Attribute
    {
        public readonly string comment;

        public CommentAttribute(string comment)
        {
            this.comment = comment;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class iMinAttribute : Attribute
    {
        public readonly int min;

        public iMinAttribute(int min)
        {
            this.min = min;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class fSliderAttribute : Attribute
    {
        public readonly float left, right;

        public fSliderAttribute(float left, float right)
        {
            this.left = left;
            this.right = right;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class fClampAttribute : Attribute
    {
        public readonly float min, max;

        public fClampAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ParagraphAttribute : Attribute
    {
        public readonly int minLines, maxLines;

        public ParagraphAttribute() : this(3, 3)
        {
        }

        public ParagraphAttribute(int minLines, int maxLines)
        {
            this.minLines = minLines;
            this.maxLines = maxLines;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class SelectSceneAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class BetterV3Attribute : Attribute
    {
    }

    /// <summary>VFW's validation helpers (only named by a using alias in the game).</summary>
    public static class Validate
    {
    }
}
