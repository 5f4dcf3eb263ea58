/*
 * Declares scene replacement hooks: a fade-out callback, a flag for whether next scenes are
 * defined, and those scenes.
 */
using UnityEngine;

namespace Assets.Game.UI.Scenes
{
    interface ISceneReplaceHandler
    {
        void OnFadeOut();

        bool NextScenesDefined { get; }
        ReplaceSubCommand[] GetNextScenes();

    }
}
