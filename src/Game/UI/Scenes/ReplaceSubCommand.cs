using System;
using UnityEngine;

namespace Assets.Game.UI.Scenes
{
    /// <summary>
    /// Members take 0 to 2 in order, so inserting one shifts the later values.
    /// </summary>
    [Serializable]
    public enum InitialSceneType
    {
        MainMenu_Title,
        MainMenu_Manage,
        Loading
    }

    // 각 커맨드 단위
    public struct ReplaceSubCommand
    {
        // 씬 이름은 곧 패널타입을 의미한다.
        // 씬 하나당 패널이 하나로 고정되기 때문
        public string sceneName;
    }
}
