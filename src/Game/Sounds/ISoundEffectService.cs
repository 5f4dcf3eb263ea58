/*
 * Declares the game's sound-effect entry points, each playing a clip or a fixed button sound at a
 * world position and returning the spawned effect. The variants split UI, general and combat
 * sounds into normal, high-priority and looping forms. Combat sound can also be paused and resumed
 * as a group.
 */
using UnityEngine;



namespace Assets.Game.Sounds
{
    interface ISoundEffectService
    {
        ISpawnableSoundEffect PlayUI(AudioClip clip, Vector3 pos);
        ISpawnableSoundEffect PlayUI_Realtime(AudioClip clip, Vector3 pos);
        ISpawnableSoundEffect Play_BackButton(Vector3 pos);
        ISpawnableSoundEffect Play_OkButton(Vector3 pos);
        ISpawnableSoundEffect Play_Sfx(AudioClip clip, Vector3 pos);
        ISpawnableSoundEffect Play_SfxHighPriority(AudioClip clip, Vector3 pos);
        ISpawnableSoundEffect Play_LoopSfx(AudioClip clip, Vector3 pos);

        ISpawnableSoundEffect Play_CombatSfx(AudioClip clip, Vector3 pos);
        ISpawnableSoundEffect Play_CombatSfxHighPriority(AudioClip clip, Vector3 pos);
        ISpawnableSoundEffect Play_CombatLoopSfx(AudioClip clip, Vector3 pos);		
		
		void PauseCombat();
		void UnPauseCombat();//boss bgm에서 일반전투 bgm으로 돌아갈때
    }
}
